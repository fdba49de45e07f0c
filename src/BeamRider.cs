/*
 * Moves a beam light along the x axis at a set speed and wraps it back to its own starting edge
 * once it passes the far edge, so the light loops across the beam. Until GetParameters runs,
 * travelSpeed is zero and the object does not move. GetParameters sets the direction, speed and
 * colour, then switches the light on.
 */
using UnityEngine;

public class BeamRider : MonoBehaviour
{
    private float travelSpeed;
    private bool isFromLeftPaddle;
    private Color beamColor;

    [SerializeField]
    private float leftStartX;
    [SerializeField]
    private float rightStartX;
    [SerializeField]
    private Light pointLight;
    [SerializeField]
    private float travelDistance;



    private Vector3 startPosition;


    /// <summary>
    /// Right-side beams carry a negative speed (see StartLights), so they move toward smaller x and
    /// are checked against leftStartX instead of rightStartX.
    /// </summary>
    private void Update()
    {
        transform.position = new Vector3(transform.position.x + (travelSpeed * Time.deltaTime), transform.position.y, transform.position.z);

        if (isFromLeftPaddle)
        {
            if (transform.position.x > rightStartX)
            {
                transform.position = new Vector3(leftStartX, transform.position.y, transform.position.z);
            }
        }
        else if (!isFromLeftPaddle)
        {
            if (transform.position.x < leftStartX)
            {
                transform.position = new Vector3(rightStartX, transform.position.y, transform.position.z);
            }
        }
    }

    public void GetParameters(bool _isFromLeftPaddle, float _speed, Color _beamColor)
    {
        isFromLeftPaddle = _isFromLeftPaddle;
        travelSpeed = _speed;
        beamColor = _beamColor;
        StartLights();
    }

    /// <summary>
    /// GetParameters reassigns travelSpeed from _speed before this runs, so a repeated call sets
    /// the sign once and does not flip it back.
    /// </summary>
    private void StartLights()
    {
        if (!isFromLeftPaddle)
        {
            travelSpeed = -travelSpeed;
        }
        pointLight.enabled = true;
        pointLight.color = beamColor;
    }
}
