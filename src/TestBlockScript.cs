/*
 * Sets an obstacle flag when any collider enters or stays in this trigger; this class never sets
 * it back to false.
 */
using UnityEngine;

public class TestBlockScript : MonoBehaviour {

    public bool isObstaclePresent;

    void OnTriggerEnter() {
        isObstaclePresent = true;
    }


    void OnTriggerStay() {
        isObstaclePresent = true;
    }
}
