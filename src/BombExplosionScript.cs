/*
 * Grows this object's uniform scale by 6 units per second while raising its light by a fixed step
 * each physics tick, then shrinks it until the scale reaches zero and destroys it. Any paddle
 * piece it touches is told to remove itself. The object is also destroyed at once when
 * GameController raises GameClear.
 */
using UnityEngine;

public class BombExplosionScript : MonoBehaviour
{
    [SerializeField]
    private float explosionLifetime;
    [SerializeField]
    private float startSize;
    [SerializeField]
    private float maxSize;
    private bool isExpanding;
    private float scalingStep;
    private Vector3 scalingVector3;
    private float lightIntensity;
    [SerializeField]
    private float lightIntensityStep;
    [SerializeField]
    private Light explosionLight;

    private void Start()
    {
        isExpanding = true;
        transform.localScale = new Vector3(startSize, startSize, startSize);
        scalingStep = explosionLifetime / (maxSize - startSize) / 2;
    }

    private void OnEnable()
    {
        GameController.GameClear += KillExplosion;
    }

    void OnDestroy()
    {
        // Detaching from the static event on destruction stops GameClear from calling into a
        // destroyed object.
        GameController.GameClear -= KillExplosion;
    }

    private void FixedUpdate()
    {
        if (isExpanding)
        {
            // In FixedUpdate, Time.deltaTime gives the fixed step, so growth runs at 6 units per
            // second. For example, from startSize 0.5 to maxSize 3 it takes about 0.42 s.
            transform.localScale += Vector3.one * Time.deltaTime * 6;
            explosionLight.intensity += lightIntensityStep;
        }
        else
        {
            transform.localScale -= Vector3.one * Time.deltaTime * 6;
            explosionLight.intensity -= lightIntensityStep;
        }

        // Once maxSize is reached, the bomb only shrinks from then on. Nothing sets isExpanding
        // back to true.
        if (transform.localScale.x >= maxSize)
        {
            isExpanding = false;
        }

        if (transform.localScale.x <= 0)
        {
            Destroy(gameObject, 0);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Objects tagged "PaddlePiece" are assumed to carry a PaddlePiece component.
        if (other.transform.tag == "PaddlePiece")
        {
            other.GetComponent<PaddlePiece>().RemovePiece();
        }
    }

    private void KillExplosion()
    {
        Destroy(gameObject, 0);
    }
}
