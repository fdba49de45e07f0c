using System.Collections;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    private Vector3 restPosition;
    private Coroutine shaking;

    /// <summary>
    /// Moves the camera _shakeCount times to a random point within _distance of where it stands,
    /// then puts it back. _rate is whole shakes per second, so 8 shakes at 2 take half a second.
    /// </summary>
    public void Shake(float _distance, int _shakeCount, float _rate)
    {
        // A new shake starts from the rest position, not from where the last one left off.
        if (shaking != null)
        {
            StopCoroutine(shaking);
            transform.position = restPosition;
        }
        restPosition = transform.position;
        shaking = StartCoroutine(ShakeCamera(_distance, _shakeCount, _rate));
    }

    private IEnumerator ShakeCamera(float _distance, int _shakeCount, float _rate)
    {
        for (int i = 0; i < _shakeCount; i++)
        {
            transform.position = restPosition + new Vector3(Random.Range(-_distance, _distance), Random.Range(-_distance, _distance), 0f);
            yield return new WaitForSeconds(1f / (_rate * _shakeCount));
        }
        transform.position = restPosition;
        shaking = null;
    }
}
