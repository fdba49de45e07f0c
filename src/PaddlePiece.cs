/*
 * One segment of a paddle. It is removed either directly through RemovePiece or by
 * GameController's PaddleHit event, when it belongs to another paddle and its height lies strictly
 * between the given bounds. Removal reports damage to the controller and deactivates the object. A
 * shield blocks both paths and swaps the shared material until it is turned off.
 */
using UnityEngine;

public class PaddlePiece : MonoBehaviour
{
    private bool isShielded;
    private Renderer rend;
    public int parentPaddleId;
    private Material originalMaterial;

    private void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a removed, inactive piece stops reacting to
        // hits.
        GameController.PaddleHit += CheckforHit;
    }

    void Start()
    {
        rend = GetComponent<Renderer>();
        // The starting material is stored so DeactivateShield can restore it. Since rend is
        // assigned here, Start must run before either shield method is called.
        originalMaterial = rend.sharedMaterial;
    }

    /// <summary>
    /// Both bounds are exclusive. For example, with upperBound 2 and lowerBound -1, a piece at y 2
    /// stays and one at y 0.5 is removed.
    /// </summary>
    private void CheckforHit(int _paddleID, float upperBound, float lowerBound)
    {
        if (!isShielded && parentPaddleId != _paddleID)
        {
            if (transform.position.y < upperBound)
            {
                if (transform.position.y > lowerBound)
                {
                    RemovePiece();
                }
            }
        }
    }

    public void RemovePiece()
    {
        if (!isShielded)
        {
            GameController.instance.NotePaddleDamage(parentPaddleId);
            gameObject.SetActive(false);
        }
    }

    public void ActivateShield(Material _shieldMat)
    {
        isShielded = true;
        rend.sharedMaterial = _shieldMat;
    }

    public void DeactivateShield()
    {
        isShielded = false;
        rend.sharedMaterial = originalMaterial;
    }

    /// <summary>
    /// Logs the names of colliding objects other than "StandardBall"; this has no effect on
    /// gameplay.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.name != "StandardBall")
        {
            Debug.Log(collision.transform.name);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.transform.name);

    }

    private void OnDisable()
    {
        GameController.PaddleHit -= CheckforHit;
    }
}
