/*
 * Runs one power-up block: it is removed when its lifetime runs out, after enough ball hits, or
 * when GameController raises GameClear, and KillBlock reports each removal to GameController once.
 * Ball hits also set the plane's emission to a glow that DimEmission steps back down to its floor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpBlock : MonoBehaviour
{
    public float TTL;
    private float lifeTimer;
    public string powerUpType;
    [SerializeField]
    private Material[] powerUpLabels;

    private Renderer planeRend;

    [SerializeField]
    private int addBallLimit;

    [SerializeField]
    private int hitCountMax = 3;
    private Color defaultColor;
    private Color defaultEmission;
    private float minGlow = 1f;
    private float maxGlow = 2f;
    private float glowFadeRate;
    private bool isGlowing;
    private float glowValue;

    private Coroutine blockFlash;

    private int hitCounter;
    private bool isRemoved;

    void Start()
    {
        // Int Random.Range excludes the upper bound, so TTL is the default lifetime plus -2, -1, 0
        // or 1.
        TTL = GameController.instance.defaultPowerUpBlockLifetime + Random.Range(-2, 2);
        planeRend = transform.Find("Plane").GetComponent<Renderer>();

        if (planeRend != null)
        {
            defaultColor = planeRend.material.GetColor("_Color");
            defaultEmission = planeRend.material.GetColor("_EmissionColor");
            maxGlow = GameController.instance.maxGlow;
        }

        glowFadeRate = GameController.instance.blockGlowFadeRate;
        hitCounter = 0;
    }

    void OnEnable()
    {
        // The handler is added on every enable but removed only in OnDestroy.
        GameController.GameClear += KillBlock;
    }

    void OnDestroy()
    {
        GameController.GameClear -= KillBlock;
    }

    void Update()
    {
        lifeTimer += Time.deltaTime;
        if (lifeTimer >= TTL)
        {
            KillBlock();
        }
    }

    void KillBlock()
    {
        // GameController is told before Destroy, once: a block hit and timing out in the same
        // frame calls this twice.
        if (isRemoved)
        {
            return;
        }
        isRemoved = true;
        GameController.instance.PowerUpBlockRemoved();
        Destroy(this.gameObject, 0f);
    }

    public void SetBlockType(string _type)
    {
        powerUpType = _type;

        // Any type not matched below still gets its name from this line.
        transform.name = powerUpType;

        switch (powerUpType)
        {
            case "normal":
                this.gameObject.name = "normal";
                break;
            case "drunk":
                this.gameObject.name = "drunk";
                break;
            case "plusBall":
                this.gameObject.name = "plusBall";
                break;
            case "minusBall":
                this.gameObject.name = "minusBall";
                break;
            case "speedUp":
                this.gameObject.name = "speedUp";
                break;
            case "bomb":
                this.gameObject.name = "bomb";
                break;
            case "heart":
                this.gameObject.name = "heart";
                break;
            case "shield":
                this.gameObject.name = "shield";
                break;
            case "laser":
                this.gameObject.name = "laser";
                break;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // plusBall blocks spend addBallLimit instead of hitCounter; a limit of 0 or less is
        // removed on the first ball hit.
        if(powerUpType=="plusBall" && other.transform.tag=="Ball")
        {
            addBallLimit--;
            if(addBallLimit<=0)
            {
                KillBlock();
            }
        }
        else if(other.transform.tag == "Ball")
        {
            hitCounter++;
            if(hitCounter>=hitCountMax)
            {
                KillBlock();
            }
        }

        // A hit while glowValue still equals maxGlow does not restart the fade.
        if (other.transform.tag == "Ball" && planeRend != null && glowValue != maxGlow)
        {
            glowValue = maxGlow;
            
            if(blockFlash!=null)
            {
                // Stops the pending step so two fades never lower glowValue at once.
                StopCoroutine(blockFlash);
            }

            blockFlash=StartCoroutine(DimEmission());
        }
    }

    IEnumerator DimEmission()
    {
        // Each step applies glowValue and then lowers it by 0.2, one step every glowFadeRate
        // seconds; with the default 2 and 1 the emission goes 2, 1.8, 1.6 and so on toward 1.
        planeRend.material.SetColor("_EmissionColor", defaultEmission * Mathf.LinearToGammaSpace(glowValue));
        glowValue -= 0.2f;

        if(glowValue>minGlow)
        {
            yield return new WaitForSeconds(glowFadeRate);
            // Each step runs as a new coroutine and is stored in blockFlash, so a later hit can
            // stop whichever step is current.
            blockFlash=StartCoroutine(DimEmission());
        }
        else
        {
            // Clamps the last step's overshoot and shows the resting glow.
            glowValue = minGlow;
            planeRend.material.SetColor("_EmissionColor", defaultEmission * Mathf.LinearToGammaSpace(glowValue));
        }
    }
}
