using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;

/// <summary>
/// Paddle made of child pieces spawned at round start; driven by Rewired input or by a simple AI
/// that chases a ball, with shield, laser and hit-flash effects.
/// </summary>
public class PaddleStandard : MonoBehaviour
{
    public int playerId;
    private Player player; // The Rewired Player

    private bool moveUp;
    private bool moveDown;
    private bool fire = false;
    private bool aiToggle = false;
    private float moveAxis;

    private Vector3 startingPosition;

    public bool wasPaddleDamaged;
    [SerializeField]
    private bool isReporting;
    [SerializeField]
    private bool showTrackingMarker;

    [SerializeField]
    private LineRenderer lr;

    [SerializeField]
    private GameObject paddlePiece;

    [SerializeField]
    private Material paddleShieldMaterial;
    [SerializeField]
    private float shieldLifetime;
    [SerializeField]
    private Color shieldLightColor;

    [SerializeField]
    private Material paddleDefaultMaterial;
    [SerializeField]
    private Color defaultEmission;
    private float emissionValue;
    
    private bool isShieldActive;
    private float shieldTimer;
    
    [SerializeField]
    private float startingPaddleWidth;

    //lets implement a paddle light animation
    [SerializeField]
    private Light paddleLight;
    [SerializeField]
    private float defaultLightIntensity;
    [SerializeField]
    private float maxLightFlashIntensity;
    [SerializeField]
    private float lightFlashTime;
    [SerializeField]
    private float lightFlashStep;

    private float paddlePieceWidth;
    private int startingPaddlePiecesCount;
    private int activePaddlePieces;

    [SerializeField]
    private float paddleMovementForce;
    [SerializeField]
    private float paddleBrakeForce;

    [SerializeField]
    private float gravityValue;

    [SerializeField]
    private bool isLeftPaddle;
    [SerializeField]
    private bool isInsidePaddle;
    [SerializeField]
    private float paddleBoost;

    [SerializeField]
    private GameObject paddleKnockBall;
    [SerializeField]
    private GameObject laserFiringPoint;
    [SerializeField]
    private GameObject laserSizeMarkerTop;
    [SerializeField]
    private GameObject laserSizeMarkerBottom;
    [SerializeField]
    private GameObject laserWeapon;
    [SerializeField] private float laserPositionOffset;

    private int knockTimer;
    private int knockTimerMax = 30;

    private Vector3 movementInput;
    private float paddleMovementSpeed;

    private bool isPaddleAlive = true;

    private Rigidbody rb;
    public bool isAI;
    private GameObject trackedBall;

    private Color currentColor;

    private bool doKnockballs;

    private Coroutine paddleFlash;

    private float[] _laserSizes = new float[4];
    
    public Color CurrentColor
    {
        get { return currentColor; }
    }


    void Start()
    {
        startingPosition = this.gameObject.transform.position;
        // The piece's Y scale is the vertical spacing between spawned pieces, so the prefab must
        // be oriented with its length along Y.
        paddlePieceWidth = paddlePiece.transform.localScale.y;

        Renderer pieceRend = GetComponent<Renderer>();
        paddleDefaultMaterial = pieceRend.sharedMaterial;

        // GeneratePaddle must run before StartRound, because RegeneratePaddle copies
        // startingPaddlePiecesCount into activePaddlePieces.
        GeneratePaddle();
        StartRound();
    }

    void Awake()
    {
        // Get the Rewired Player object for this player and keep it for the duration of the character's lifetime
        player = ReInput.players.GetPlayer(playerId);

        rb = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        // Subscribed in OnEnable but removed only in OnDestroy, so disabling and re-enabling the
        // paddle adds a second handler.
        GameController.GameClear += RegeneratePaddle;
    }

    void OnDestroy()
    {
        GameController.GameClear -= RegeneratePaddle;
    }

    void Update()
    {
        if(isShieldActive==true)
        {
            shieldTimer -= Time.deltaTime;
            if (shieldTimer <= 0f)
            {
                DeactivateShield();
            }
        }

        // Death from NotePaddleDamage is only applied here, so a paddle stays alive until the next
        // frame after its last piece breaks.
        PaddleUpdate();
    }

    public void StartRound()
    {
        isPaddleAlive = true;
        this.gameObject.transform.position = startingPosition;

        if (isShieldActive==true)
        {
            DeactivateShield();
        }

        RegeneratePaddle();
        // Passes the stored colour; SetPaddleColor reads currentColor itself and ignores its
        // argument.
        SetPaddleColor(currentColor);
        PaddleUpdate();
    }

    void FixedUpdate()
    {
        // AI paddles run even between rounds; human input is read every step but only applied
        // while a round is in progress.
        if (isAI && isPaddleAlive == true)
        {
            ProcessAI();
        }
        else
        {
            GetInput();
            if (GameController.instance.isRoundInProgress == true && isPaddleAlive == true)
            {
                ProcessInput();
            }
        }
    }

    public void SetPaddleColor(Color _newColor)
    {
        Renderer pieceRend = paddlePiece.GetComponent<Renderer>();
        // Writes to sharedMaterial, so every object using this material asset changes colour, not
        // just this paddle.
        pieceRend.sharedMaterial.SetColor("_Color", currentColor);
    }


    void GeneratePaddle()
    {
        // Keeps the current Y but snaps X and Z back to the start, so paddles only ever move
        // vertically.
        transform.position = new Vector3(startingPosition.x, transform.position.y, startingPosition.z);
        isPaddleAlive = true;

        laserFiringPoint.SetActive(true);

        GameController.instance.UpdatePaddleStatus(true, playerId);
        rb.isKinematic = false;

        // Ids outside 0-3 leave currentColor at its previous value.
        switch (playerId)
        {
            case 0:
                currentColor = GameController.instance.leftColor;
                break;
            case 1:
                currentColor = GameController.instance.rightColor;

                break;
            case 2:
                currentColor = GameController.instance.player3Color;
                break;
            case 3:
                currentColor = GameController.instance.player4Color;
                break;
        }

        if (startingPaddlePiecesCount <= 0)
        {
            startingPaddlePiecesCount = CalculatePaddlePieceCount();
        }

        // Pieces are placed symmetrically around a centre piece; with an even count of 26 this
        // makes 13 pairs plus the centre, 27 pieces in all. The 0.001 gap keeps neighbours from
        // touching exactly.
        for (int i = 1; i <= (startingPaddlePiecesCount / 2); i++)
        {
            GameObject addPiece = Instantiate(paddlePiece,
                                              new Vector3(transform.position.x, transform.position.y + (paddlePieceWidth * i) + 0.001f, transform.position.z),
                                              Quaternion.identity);
            addPiece.transform.SetParent(this.gameObject.transform);
            addPiece.transform.name = "paddlePiece" + i;
            addPiece.GetComponent<PaddlePiece>().parentPaddleId = playerId;

            GameObject addNegPiece = Instantiate(paddlePiece,
                                                 new Vector3(transform.position.x, transform.position.y + (paddlePieceWidth * -i) - 0.001f, transform.position.z),
                                                 Quaternion.identity);
            addNegPiece.transform.SetParent(this.gameObject.transform);
            addNegPiece.transform.name = "paddlePiece" + -i;
            addNegPiece.GetComponent<PaddlePiece>().parentPaddleId = playerId;
        }

        //Create Center Piece
        GameObject addCPiece = Instantiate(paddlePiece,
                                           new Vector3(transform.position.x, transform.position.y, transform.position.z),
                                           Quaternion.identity);
        addCPiece.transform.SetParent(this.gameObject.transform);
        addCPiece.transform.name = "paddlePiece0";
        addCPiece.GetComponent<PaddlePiece>().parentPaddleId = playerId;
    }

    public void NotePaddleDamage()
    {
        wasPaddleDamaged = true;
        // Only counts down; PaddleUpdate decides on death so several hits in one frame are handled
        // together.
        activePaddlePieces--;
    }

    void PaddleUpdate()
    {
        if (wasPaddleDamaged == true)
        {
            // Hiding all children also hides the light and firing point, which RegeneratePaddle
            // re-enables.
            if (activePaddlePieces <= 0)
            {
                isPaddleAlive = false;
                GameController.instance.UpdatePaddleStatus(false, playerId);
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(false);
                }
            }

            wasPaddleDamaged = false;
        }

        if (isPaddleAlive == true)
        {
            CenterPaddleLight();
        }
    }

    public void RegeneratePaddle()
    {
        //activate children for this paddle container
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }

        // Clamp Y to -3..3 so a regenerated paddle never starts off the playfield.
        if (this.gameObject.transform.position.y > 3f)
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, 3f, this.gameObject.transform.position.z);
        }

        if (this.gameObject.transform.position.y < -3f)
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, -3f, this.gameObject.transform.position.z);
        }

        transform.position = new Vector3(startingPosition.x, transform.position.y, startingPosition.z);

        isPaddleAlive = true;

        rb.isKinematic = false;

        CenterPaddleLight();

        GameController.instance.UpdatePaddleStatus(true, playerId);

        // Resets the damage counter to the stored count, not to the number of children actually
        // present.
        activePaddlePieces = startingPaddlePiecesCount;
    }

    int CalculatePaddlePieceCount()
    {
        if (startingPaddleWidth == 0)
        {
            // Fallbacks avoid division by zero; with width 0.26 and piece 0.01 the ratio is 26.
            startingPaddleWidth = 0.26f; //default, but we shouldn't be caclulating this more than once
        }

        if (paddlePieceWidth == 0)
        {
            paddlePieceWidth = 0.01f;
        }

        float pc = startingPaddleWidth / paddlePieceWidth;
        int returnCount = Mathf.RoundToInt(pc);

        // Odd counts are rounded up to even: 27 becomes 28, giving 14 pairs and the centre piece.
        bool isCountEven = returnCount % 2 == 0;
        if (isCountEven == false)
        {
            returnCount += 1;
        }

        return returnCount;
    }

    void GetInput()
    {
        // GetInput also re-pins X and Z each physics step so collisions cannot push the paddle
        // sideways.
        transform.position = new Vector3(startingPosition.x, transform.position.y, startingPosition.z);
        fire = player.GetButtonDown("FireWeapon");
        moveUp = player.GetButton("MoveUp");
        moveDown = player.GetButton("MoveDown");
        moveAxis = player.GetAxis("AxisMove");

        if (player.GetButtonDown("Pause"))
        {
            GameController.instance.CheckforPause();
        }
    }

    public void ToggleAI(bool _isPaddleAI)
    {
        if (_isPaddleAI == false)
        {
            isAI = false;
        }
        else
        {
            TurnOnAI();
        }
    }

    void TurnOnAI()
    {
        isAI = true;
        paddleMovementSpeed = GameController.instance.paddleMovementSpeed_NonPhysics;
    }

    void ProcessAI()
    {
        if (isAI==true && isPaddleAlive == true)
        {
            if (trackedBall == null)
            {
                AIFindBall();
            }
            else
            {
                if (showTrackingMarker == true)
                {
                    lr.SetPosition(0, this.transform.position);
                    lr.SetPosition(1, trackedBall.transform.position);
                }

                float totalDistance = Vector3.Distance(this.transform.position, trackedBall.transform.position);

                // Re-targets when the tracked ball is over 10 units away and at least one ball is
                // counted as active.
                if (totalDistance > 10f && GameController.instance.activeBallCount > 0)
                {
                    AIFindBall();
                }
                else //we have a ball we're tracking! find out if we need to move
                {
                    // A ball beyond x = ±8 on this paddle's side is treated as gone past, so a new
                    // one is sought.
                    if (isLeftPaddle == true && trackedBall.transform.position.x < -8f)
                    {
                        AIFindBall();
                    }
                    else if (isLeftPaddle == false && trackedBall.transform.position.x > 8f)
                    {
                        AIFindBall();
                    }
                    else
                    {
                        AITrackBall(totalDistance);
                    }
                }
            }

            if (GameController.instance.isRoundInProgress == true)
            {
                AICheckLaser();
            }
        }
    }

    void AIFindBall()
    {
        if (paddleMovementSpeed == 0) paddleMovementSpeed = GameController.instance.paddleMovementSpeed_NonPhysics;

        if (GameController.instance.activeBallCount > 0)
        {
            GameObject[] allBalls = GameObject.FindGameObjectsWithTag("Ball");
            float buffer = 20f; //within 20 units of our paddle

            foreach (GameObject ball in allBalls)
            {
                if (Vector3.Distance(this.transform.position, ball.transform.position) < buffer)
                {
                    // Later matches overwrite earlier ones, so the last ball in the tag search
                    // wins, not the nearest.
                    if (isLeftPaddle == true && ball.GetComponent<StandardBall>().horizontalVelocity < 0)
                    {
                        trackedBall = ball;
                    }
                    else if (isLeftPaddle == false && ball.GetComponent<StandardBall>().horizontalVelocity > 0)
                    {
                        trackedBall = ball;
                    }
                }
            }

            if (trackedBall == null)
            {
                // Falls back to any ball when none is heading toward this paddle.
                trackedBall = GameObject.FindGameObjectWithTag("Ball");
            }
        }
    }

    void AITrackBall(float _totalDistance)
    {
        float paddleDistance = (trackedBall.transform.position.y - laserFiringPoint.transform.position.y);

        // A dead zone of ±0.2 stops the AI jittering around the ball's height.
        if (paddleDistance > 0.2f)
        {
            if (_totalDistance < 4f)
            {
                movementInput = Vector3.up * paddleMovementSpeed * Time.deltaTime;
            }
            else
            {
                // Half speed while the ball is 4 units or more away, so the AI is easier to beat
                // on long shots.
                movementInput = Vector3.up * paddleMovementSpeed * Time.deltaTime * 0.5f;
            }

            if (isReporting == true)
            {
                Debug.Log("Need to move up, total distance = " + _totalDistance + " movement input = " + movementInput);
            }
        }

        if (paddleDistance < -0.2f)
        {
            if (_totalDistance < 4f)
            {
                movementInput = Vector3.down * paddleMovementSpeed * Time.deltaTime;
            }
            else
            {
                movementInput = Vector3.down * paddleMovementSpeed * Time.deltaTime * 0.5f;
            }

            if (isReporting == true)
            {
                Debug.Log("Need to move down, total distance = " + _totalDistance + " movement input = " + movementInput);
            }
        }

        if (movementInput.y != 0)
        {
            // Discards a step over 2 units, e.g. from a long frame time, instead of teleporting
            // the paddle.
            if (movementInput.y > 2f || movementInput.y < -2f)
            {
                movementInput.y = 0;
            }
            rb.MovePosition(this.transform.position + movementInput);
        }

        movementInput = Vector3.zero;
    }

    void AICheckLaser()
    {
        bool fireLaser = false;

        if (GameController.instance.LaserCharges[playerId] >= GameController.instance.currentLaserRechargeTime)
        {
            fireLaser = true;
        }

        if (fireLaser == true && isPaddleAlive == true)
        {
            if (isLeftPaddle)
            {
                RaycastHit hit;
                // Fires only when the ray, up to 30 units toward the opponent, hits a paddle
                // piece.
                if (Physics.Raycast(laserFiringPoint.transform.position, transform.TransformDirection(Vector3.right), out hit, 30f))
                {
                    if (hit.collider.tag == "PaddlePiece")
                    {
                        FireWeapon();
                    }
                }
            }
            else
            {
                RaycastHit hit;
                if (Physics.Raycast(laserFiringPoint.transform.position, transform.TransformDirection(Vector3.left), out hit, 30f))
                {
                    if (hit.collider.tag == "PaddlePiece")
                    {
                        FireWeapon();
                    }
                }
            }
        }
    }

    void ProcessInput()
    {
        if (fire == true)
        {
            FireWeapon();
        }

        if (moveUp == true)
        {
            movementInput.Set(0f, 1f, 0f);
            movementInput = movementInput * GameController.instance.paddleMovementSpeed_NonPhysics * Time.deltaTime;
            // Up, down and axis can all apply in one step, so pressing a button and the stick
            // together moves further.
            rb.MovePosition(this.transform.position + movementInput);
        }

        if (moveDown == true)
        {
            movementInput.Set(0f, -1f, 0f);
            movementInput = movementInput * GameController.instance.paddleMovementSpeed_NonPhysics * Time.deltaTime;
            rb.MovePosition(this.transform.position + movementInput);
        }

        if (moveAxis != 0)
        {
            movementInput.Set(0f, moveAxis, 0f);
            movementInput = movementInput * GameController.instance.paddleMovementSpeed_NonPhysics * Time.deltaTime;
            rb.MovePosition(this.transform.position + movementInput);
        }
    }

    void FireWeapon()
    {
        if (GameController.instance.LaserCharges[playerId] >= GameController.instance.currentLaserRechargeTime)
        {
            GameObject laser = Instantiate(laserWeapon, laserFiringPoint.transform.position + new Vector3(laserPositionOffset, 0, 0), Quaternion.identity);
            laser.GetComponent<LaserWeaponScript>().SetBeamSize(GameController.instance.LaserSizes[playerId], isLeftPaddle, currentColor);
            // The beam object always lives 0.5 seconds.
            Destroy(laser, 0.5f);

            GameController.instance.LaserFired(playerId, laserFiringPoint.transform.position.y);
            // Re-centres so the firing point and size markers follow the surviving pieces.
            CenterPaddleLight();
        }
    }
    
    void OnCollisionEnter(Collision col)
    {
        // A hit while already at full glow does not restart the fade.
        if (col.transform.tag == "Ball" && emissionValue != 1)
        {
            emissionValue = 1f;

            if (paddleFlash != null)
            {
                StopCoroutine(paddleFlash);
            }

            paddleFlash = StartCoroutine(DimPaddleEmission());
        }
    }

    public float GetVerticalVelocity()
    {
        return rb.velocity.y;
    }

    IEnumerator DimPaddleLight()
    {
        paddleLight.intensity -= lightFlashStep;

        if (paddleLight.intensity > defaultLightIntensity)
        {
            yield return new WaitForSeconds(0.02f);
            // Each step starts a new coroutine instead of looping; the handle is not stored, so it
            // cannot be stopped.
            StartCoroutine(DimPaddleLight());
        }
    }

    IEnumerator DimPaddleEmission()
    {
        // Changes a material shared by all paddles that use it, so one paddle's flash shows on all
        // of them.
        paddleDefaultMaterial.SetColor("_EmissionColor", defaultEmission * Mathf.LinearToGammaSpace(emissionValue));
        // From 1 in steps of 0.1 every 0.02 s, the fade ends after about ten steps, roughly 0.2 s.
        emissionValue -= 0.1f;

        if (emissionValue > 0.001f)
        {
            yield return new WaitForSeconds(0.02f);
            // Stores the newest coroutine so OnCollisionEnter can stop the chain that is currently
            // running.
            paddleFlash = StartCoroutine(DimPaddleEmission());
        }
        else
        {
            emissionValue = 0f;
            paddleDefaultMaterial.SetColor("_EmissionColor", defaultEmission * Mathf.LinearToGammaSpace(emissionValue));
        }
    }

    public void CenterPaddleLight()
    {
        float yVal = 0f;
        float count = 0f;
        foreach (Transform child in transform)
        {
            // Averages only active pieces; the light and firing point are excluded by name, so
            // renaming them breaks centring.
            if (child.gameObject.activeInHierarchy == true && child.transform.name != "Light" && child.transform.name != "LaserFiringPoint")
            {
                yVal += child.transform.position.y;
                count++;
            }
        }

        // With no pieces the paddle is marked dead; count 0 would then make the later division
        // give NaN.
        if(count<=0)
        {
            isPaddleAlive = false;
        }

        _laserSizes = GameController.instance.LaserSizes;

        if(_laserSizes !=null)
        {
            laserFiringPoint.transform.position = new Vector3(laserFiringPoint.transform.position.x, yVal / count, laserFiringPoint.transform.position.z);
            laserSizeMarkerTop.transform.position = new Vector3(laserSizeMarkerTop.transform.position.x, laserFiringPoint.transform.position.y + (_laserSizes[playerId] * 0.5f), laserSizeMarkerTop.transform.position.z);
            laserSizeMarkerBottom.transform.position = new Vector3(laserSizeMarkerBottom.transform.position.x, laserFiringPoint.transform.position.y - (_laserSizes[playerId] * 0.5f), laserSizeMarkerBottom.transform.position.z);
        }
    }

    public void ActivateShield()
    {
        foreach (Transform child in transform)
        {
            if(child.tag=="PaddlePiece")
            {
                child.GetComponent<PaddlePiece>().ActivateShield(paddleShieldMaterial);
            } 
        }

        shieldTimer = shieldLifetime;
        isShieldActive = true;
        // Raises the base light level while shielded; DeactivateShield restores it to 1.
        defaultLightIntensity = 2f;
    }

    void DeactivateShield()
    {
        foreach (Transform child in transform)
        {
            if (child.tag == "PaddlePiece")
            {
                child.GetComponent<PaddlePiece>().DeactivateShield();
            }
        }

        isShieldActive = false;
        defaultLightIntensity = 1f;
    }
}
