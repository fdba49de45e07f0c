/*
 * Holds serialized off, green and pink colors and a color-flash method that takes a flag selecting
 * green.
 */
using UnityEngine;
using Rewired;

public class TubesLights : MonoBehaviour{

    [SerializeField] Color off;
    [SerializeField] Color green;
    [SerializeField] Color pink;

    public void FlashColor (bool _isGreen) {
        if (_isGreen){

            
        }
    }



}
