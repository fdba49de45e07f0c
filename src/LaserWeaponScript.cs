/*
 * Plays a randomly chosen, slightly re-pitched sound on start. SetBeamSize then tints the beam,
 * starts every moving beam light and shrinks the beam's x scale in equal steps until it runs out.
 * Shrinking does not destroy the object; only GameController's GameClear event does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaserWeaponScript : MonoBehaviour
{
    [SerializeField]
    private GameObject beamVisual;
    [SerializeField]
    private GameObject[] beamLights;
    [SerializeField]
    private float beamLightSpeed;
    private float shrinkStep;
    private float size;

    private AudioSource audioSource;
    [SerializeField]
    private AudioClip[] audioClips;
    [SerializeField]
    private Renderer beamRend;
    private bool areCollidersActive = true;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        // The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can
        // be picked.
        audioSource.PlayOneShot(audioClips[Random.Range(0, audioClips.Length)]);
    }

    private void OnEnable()
    {
        GameController.GameClear += KillBeam;
    }

    void OnDestroy()
    {
        GameController.GameClear -= KillBeam;
    }


    public void SetBeamSize(float _size, bool _isLeftPaddle, Color _color)
    {
        // Both the emission and base colour are set, so the glow and the surface match the paddle
        // colour.
        beamRend.material.SetColor("_EmissionColor", _color * Mathf.LinearToGammaSpace(1.0f));
        beamRend.material.SetColor("_Color", _color);

        foreach (GameObject beamLight in beamLights)
        {
            beamLight.GetComponent<BeamRider>().GetParameters(_isLeftPaddle, beamLightSpeed, _color);
        }

        size = _size;
        // shrinkStep serves as both the size decrement and the wait in seconds. For example, size
        // 4 gives a step of 0.2, which means 20 waits of 0.2 s, or about 4 s in all.
        shrinkStep = size / 20;
        AdjustBeamSize();
        StartCoroutine(ShrinkBeam());
    }

    /// <summary>
    /// Each pass waits, shrinks and starts a new coroutine rather than looping. On the final pass
    /// AdjustBeamSize is skipped, so the visual keeps its last nonzero width.
    /// </summary>
    private IEnumerator ShrinkBeam()
    {
        yield return new WaitForSeconds(shrinkStep);

        size -= shrinkStep;

        if (size > 0) //stop if laser has shrunk to nothing
        {
            AdjustBeamSize();
            StartCoroutine(ShrinkBeam());
        }
    }

    private void AdjustBeamSize()
    {
        // The y scale is kept and z is fixed at 0.1; only the width changes.
        beamVisual.transform.localScale = new Vector3(size, beamVisual.transform.localScale.y, 0.1f);
    }

    private void KillBeam()
    {
        Destroy(gameObject);
    }
}
