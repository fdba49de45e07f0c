/*
 * Removes any paddle piece, found by its "PaddlePiece" tag, that enters this trigger. Shielded
 * pieces ignore the call inside RemovePiece.
 */
using UnityEngine;

public class LaserColliderScript : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "PaddlePiece")
        {
            other.GetComponent<PaddlePiece>().RemovePiece();
        }
    }
}
