/*
 * Drives one ball in a paddle game. Each physics step rescales its velocity to a current speed, so
 * paddle boosts, wall nudges and drunk swerves only turn its direction. Collisions dispatch by
 * tag: paddle hits recolor the ball and record the paddle's player as owner, and power-up blocks
 * pick an effect by the block's object name. The ball type string, normal, drunk or bomb, decides
 * which power-ups apply and what a goal trigger does. Settings and scoring go through the
 * GameController singleton, whose power-up mode changes speed, gravity and drunk behavior, and
 * whose clear event destroys the ball.
 */
using UnityEngine;


public class StandardBall : MonoBehaviour {

    [SerializeField] Light ballLight;
    [SerializeField] Material drunkBallMaterial;
    [SerializeField] Material bombBallMaterial;
    /// <summary>
    /// Captured in Start so a paddle hit can restore the normal look after the drunk or bomb
    /// material has replaced it.
    /// </summary>
    protected Material standardBallMaterial;
    protected Rigidbody rb;
    protected Renderer rend;
    Color currentColor;
    /// <summary>
    /// Player id of the paddle that last hit the ball. It is 0 until a paddle hit, and is set back
    /// to 0 when the ball turns drunk or bomb; heart, shield and laser power-ups are granted to
    /// this id.
    /// </summary>
    int ballOwner;

    /// <summary>
    /// Compared against the strings normal, drunk and bomb; a paddle hit resets it to normal unless
    /// it is bomb.
    /// </summary>
    public string ballType = "normal";

    //variables that control the inital ball force and speed, set per Ball
    public float startingForce;
    /// <summary>
    /// Speed magnitude forced onto the rigidbody every FixedUpdate; raised by IncreaseBallSpeed and
    /// capped at maxSpeed.
    /// </summary>
    float currentSpeed;
    [SerializeField] float startingSpeed;
    [SerializeField] float maxSpeed;
    [SerializeField] float paddleBoost;
    [SerializeField] float paddleVertBoost;

    //variables for explosion objects
    [SerializeField] GameObject explosionPS;
    [SerializeField] GameObject bombExplosion;

    //variables for drunk ball
    [SerializeField] float swerveTimerThreshold;
    /// <summary>
    /// Seconds gathered since the last drunk swerve; set back to zero each time a swerve fires.
    /// </summary>
    float swerveTimer;
    [SerializeField] float crazyForce;

    //powerups
    [SerializeField] float speedUpAmount;
    [SerializeField] float gravityValue;

    //variables for size of ball
    [SerializeField] float minimumSize;
    [SerializeField] float maximumSize;
    [SerializeField] float sizeChangeStepSize;

    [SerializeField] TrailRenderer trailRend;

    //SOUNDS
    AudioSource audioSource;
    [SerializeField] AudioClip bounceSound;
    [SerializeField] AudioClip alertSound;
    [SerializeField] AudioClip popSound;
    [SerializeField] AudioClip popFinalSound;

    //for use only with the Ball HUD
    public float horizontalVelocity;

    protected virtual void Start() {
        rb = gameObject.GetComponent<Rigidbody>();
        rend = gameObject.GetComponent<Renderer>();

        audioSource = gameObject.GetComponent<AudioSource>();

        //set Initial Speeds
        RandomImpulse();
        currentSpeed = startingSpeed;

        // Mode 1 starts balls 2 faster. Mode 5 lifts the cap to 24 because in that mode every
        // collision adds speed.
        if (GameController.instance.powerUpMode == 1) {
            currentSpeed = currentSpeed + 2f;
        }

        if (GameController.instance.powerUpMode == 5) {
            maxSpeed = 24f;
        }

        ballOwner = 0;
        standardBallMaterial = rend.material;

        rb.AddTorque(Vector3.forward * 5f);

        if (GameController.instance.areBallLightsOn){
            ballLight.enabled = true;
        }else{
            ballLight.enabled = false;
        }

        // In mode 9 every new ball starts drunk, and OnCollisionEnter applies this again after
        // each hit.
        if (GameController.instance.powerUpMode == 9){
            GetBallDrunk();
        }
    }

    void OnEnable () {
        // Subscribed here and removed in OnDestroy, so a GameClear raised while the ball exists
        // destroys it.
        GameController.GameClear += ClearBall;
    }

    void OnDestroy () {
        GameController.GameClear -= ClearBall;
    }

// Update is called once per frame
    void Update() {
        if (ballType == "drunk") {
            CheckDrunkBall();
        }
        horizontalVelocity = rb.velocity.x;
    }

    private void FixedUpdate() {
        // Keeps the direction but forces the magnitude to currentSpeed on each physics step. A
        // zero velocity normalizes to zero, so a stopped ball stays stopped until a force acts on
        // it.
        rb.velocity = rb.velocity.normalized * currentSpeed;

        // A ball with no horizontal motion would only travel vertically; a tiny leftward force
        // gives it some x component for the following steps.
        if (rb.velocity.x == 0){
            rb.AddForce(Vector3.left * 0.01f);
        }

        // Mode 6 adds a constant downward pull. Because the speed is renormalized, the pull curves
        // the path rather than speeding the ball up.
        if (GameController.instance.powerUpMode == 6) {
            rb.AddForce(Vector3.down * gravityValue);
        }
    }

    //pick a random direction for the ball to start to travel
    void RandomImpulse() {
        //range of possible directions
        float ranAngle = (Random.Range(30f, 150f));

        //gives the angle a 50% chance of being flipped.
        if (Random.Range(0, 100) < 50) {
            // Angles from 30 to 150 degrees around Z turn the up vector toward the left, so 90
            // gives straight left. Adding 180 mirrors that to the right, so the launch is always
            // at least 30 degrees away from vertical.
            ranAngle += 180f;
        }

        //creates a vector3 at the currently generated angle
        Vector3 impulseForce = Quaternion.AngleAxis(ranAngle, Vector3.forward) * Vector3.up;

        //launches the ball
        rb.AddForce(impulseForce * startingForce);
    }

    /// <summary>
    /// The checks run in a fixed order: mode 5 speed-up, paddle bounce and ownership, recolor,
    /// power-up, side-wall nudge, then the mode 9 drunk reset. In mode 9 the normal type set by a
    /// paddle hit is therefore overwritten at the end of the same call.
    /// </summary>
    void OnCollisionEnter(Collision collision) {

        if (GameController.instance.powerUpMode == 5) {
            IncreaseBallSpeed();
        }

        bool isOwnershipChange = false;

        //if it hit a paddle, gain a speed bonus based on its movement,
        //adjust its position on the paddle
        //and set the ball's owner
        if (collision.transform.tag == "PaddleLeft") {
            PaddleStandard paddle = collision.gameObject.GetComponent<PaddleStandard>();
            PlayPaddleSound();
            // The left paddle pushes x positive by paddleBoost and adds the paddle's vertical
            // motion scaled by paddleVertBoost. Example: velocity (4, 1), boost 3, paddle vertical
            // velocity 2 and paddleVertBoost 0.5 give (7, 2). The next FixedUpdate scales that
            // back to currentSpeed, so the boost steers the ball rather than speeding it up.
            rb.velocity = new Vector3(rb.velocity.x + paddleBoost, rb.velocity.y + paddle.GetVerticalVelocity() * paddleVertBoost, rb.velocity.z);
            // A bomb ball keeps owner 0 and its bomb state when a paddle hits it.
            if (ballType != "bomb") {
                ballOwner = paddle.playerId;
                isOwnershipChange = true;
            }
        }

        if (collision.transform.tag == "PaddleRight") {
            PaddleStandard paddle = collision.gameObject.GetComponent<PaddleStandard>();
            PlayPaddleSound();
            // Mirror of the left paddle: the boost is subtracted, so the ball is pushed toward
            // negative x.
            rb.velocity = new Vector3(rb.velocity.x - paddleBoost, rb.velocity.y + paddle.GetVerticalVelocity() * paddleVertBoost, rb.velocity.z);
            if (ballType != "bomb") {
                ballOwner = paddle.playerId;
                isOwnershipChange = true;
            }
        }

        // Any non-bomb paddle hit, drunk balls included, turns the ball back to normal and applies
        // the paddle's color to the material, emission, trail and light.
        if(isOwnershipChange){
            ballType = "normal";
            currentColor = collision.transform.GetComponent<PaddleStandard>().CurrentColor;
            // Restores the material captured in Start before tinting it, which undoes a drunk
            // material swap.
            rend.material = standardBallMaterial;
            rend.material.SetColor("_Color",currentColor);
            rend.material.SetColor("_EmissionColor", currentColor);
            trailRend.startColor = currentColor;
            trailRend.endColor = currentColor;
            ballLight.color = currentColor;
        }

        if (collision.transform.tag == "PowerUpBlock") {
            PlayBounceSound();
            // The block's object name, not its tag, picks the effect.
            CheckPowerUp(collision.transform.name);
        }

        if (collision.transform.tag == "SideWalls") {
            PlayBounceSound();
            //adjust the ball to avoid range touching the sides of the field
            if (rb.velocity.x > 0f) {
                if (rb.velocity.x < 2f) {
                    rb.AddForce(Vector3.right * 10f);
                }
            }

            if (rb.velocity.x < 0f) {
                if (rb.velocity.x > -2f) {
                    rb.AddForce(Vector3.left * 10f);
                }
            }
        }

        if (GameController.instance.powerUpMode == 9){
            GetBallDrunk();
        }
    }

    /// <summary>
    /// Play restarts the AudioSource's assigned clip, so a new paddle sound cuts off the last one;
    /// wall bounces use PlayOneShot and can overlap. The pitch varies by up to 10 percent here and
    /// up to 5 percent for bounces.
    /// </summary>
    private void PlayPaddleSound () {
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.Play();
    }
        
    private void PlayBounceSound () {
        audioSource.pitch = Random.Range(0.95f, 1.05f);
        audioSource.PlayOneShot(bounceSound);
    }

    /// <summary>
    /// Goal zones are the only triggers handled: the left zone passes true to HitGoal and the right
    /// zone passes false.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        //if the ball hits a trigger, it must be a goal

        if (other.tag == "GoalZoneLeft") {
            HitGoal(true);
        }

        if (other.tag == "GoalZoneRight") {
            HitGoal(false);
        }
    }

    //registers the goal, then explodes a bomb ball or pops and removes a normal one
    void HitGoal(bool _isLeftGoal) {
        // The goal is reported first, so activeBallCount below is read after GoalScored has run.
        GameController.instance.GoalScored(_isLeftGoal);
        if (ballType == "bomb") {
            DetonateBomb();
         }
        else {
            GameObject explosion = Instantiate(explosionPS, this.transform.position, Quaternion.identity);
            Destroy(explosion, 1.1f);
            
            // The ordinary pop plays while other active balls remain; the final pop plays when
            // none are left.
            if (GameController.instance.activeBallCount > 0){
                audioSource.PlayOneShot(popSound);
            }else{
                audioSource.PlayOneShot(popFinalSound);
            }

            // The ball is hidden and its collider disabled rather than destroyed at once. This
            // lets the pop on this object's AudioSource finish and stops the goal trigger firing
            // again; the object is removed two seconds later.
            rend.enabled = false;
            this.GetComponent<Collider>().enabled = false;
            ballLight.enabled = false;
            trailRend.enabled = false;
            Destroy(gameObject, 2f);
        }
    }

    /// <summary>
    /// Called from Update only while the ball is drunk.
    /// </summary>
    void CheckDrunkBall() {
        swerveTimer += Time.deltaTime;
        if (swerveTimer >= swerveTimerThreshold) {
            // Angles of -15 to 15 degrees around Z keep the push within 15 degrees of straight up;
            // the flip turns it to within 15 degrees of straight down.
            float ranAngle = (Random.Range(-15f, 15f));

            //gives the angle a 50% chance of being flipped.
            if (Random.Range(0, 100) < 50) {
                ranAngle += 180f;
            }

            //creates a vector3 at the currently generated angle
            Vector3 impulseForce = Quaternion.AngleAxis(ranAngle, Vector3.forward) * Vector3.up;

            //launches the ball
            rb.AddForce(impulseForce * crazyForce);

            // Set back to zero rather than reduced by the threshold, so time past the threshold is
            // dropped and swerves come at most once per threshold.
            swerveTimer = 0f;
        }
    }

    /// <summary>
    /// Names that match no case do nothing. Type-changing effects and owner rewards apply only to a
    /// normal ball, while speed, ball count and size effects apply to any type.
    /// </summary>
    void CheckPowerUp(string _powerUpName) {

        switch (_powerUpName) {

            case "drunk":
                if (ballType == "normal") {
                    GetBallDrunk();
                }
                break;

            case "speedUp":
                IncreaseBallSpeed();
                break;

            case "plusBall":
                GameController.instance.AddBall(0);
                break;

            case "minusBall":
                // The last active ball is never removed this way, and the controller is told of
                // the removal before the ball is destroyed.
                if (GameController.instance.activeBallCount > 1) {
                    GameController.instance.RecordBallRemoved();
                    Destroy(gameObject, 0f);
                }
                break;

            case "bomb":
                if (ballType == "normal") {
                    ArmBombBall();
                }
                break;

            case "heart":
            if (ballType == "normal"){
                // Heart, shield and laser go to the owning player, which is 0 if no paddle has hit
                // this ball yet.
                GameController.instance.RepairPaddle(ballOwner);
            }
                break;

            case "shield":
                if (ballType == "normal") {
                    GameController.instance.AddShield(ballOwner); 
                }
                break;

            case "laser":
                if (ballType == "normal") {
                    GameController.instance.LaserBoost(ballOwner);
                }
                break;

            case "grow":
                GrowBall();
                break;

            case "shrink":
                ShrinkBall();
                break;
        }
    }

    /// <summary>
    /// Drops ownership and swaps in the drunk material. The standard material kept from Start is
    /// left as it is, so a paddle hit can restore it.
    /// </summary>
    void GetBallDrunk() {
        ballType = "drunk";
        ballOwner = 0;
        rend.material = drunkBallMaterial;
        ballLight.color = GameController.instance.drunkColor;
        trailRend.startColor = GameController.instance.drunkColor;
        trailRend.endColor = GameController.instance.drunkColor;
    }

    /// <summary>
    /// Works like GetBallDrunk but uses the bomb color and plays an alert sound. Paddle hits and
    /// CheckPowerUp never change a bomb ball's type.
    /// </summary>
    void ArmBombBall() {
        ballType = "bomb";
        ballOwner = 0;
        rend.material = bombBallMaterial;
        ballLight.color = GameController.instance.bombColor;
        trailRend.startColor = GameController.instance.bombColor;
        trailRend.endColor = GameController.instance.bombColor;
        audioSource.PlayOneShot(alertSound);
    }

    /// <summary>
    /// Spawns the bomb explosion and destroys the ball immediately, without the delayed hide used
    /// for a normal goal.
    /// </summary>
    void DetonateBomb() {
        Instantiate(bombExplosion, this.transform.position, Quaternion.identity);
        GameController.instance.PlayExplosionSound();
        Destroy(gameObject, 0f);
    }

    void SetSpeed(float _newSpeed) {
        currentSpeed = GameController.instance.ballSpeed;
    }

    void GrowBall() {
        // The size is checked before stepping, so the scale can pass maximumSize by less than one
        // step: max 2, step 0.3 and scale 1.9 give 2.2. The trail start width always follows the x
        // scale.
        if (gameObject.transform.localScale.x < maximumSize) {
            gameObject.transform.localScale += new Vector3(sizeChangeStepSize, sizeChangeStepSize, sizeChangeStepSize);
        }
        trailRend.startWidth = gameObject.transform.localScale.x;
    }

    void ShrinkBall() {
        // Mirrors GrowBall: min 0.5, step 0.3 and scale 0.6 give 0.3, below the minimum.
        if (gameObject.transform.localScale.x > minimumSize) {
            gameObject.transform.localScale -= new Vector3(sizeChangeStepSize, sizeChangeStepSize, sizeChangeStepSize);
        }
        trailRend.startWidth = gameObject.transform.localScale.x;
    }

    /// <summary>
    /// Handler for GameController.GameClear; destroys the ball at once with no effect or sound.
    /// </summary>
    void ClearBall() {
        Destroy(gameObject, 0f);
    }

    /// <summary>
    /// Sets the scale exactly to maximumSize on all axes instead of stepping like GrowBall.
    /// </summary>
    public void MaxBallSize() {
        gameObject.transform.localScale = new Vector3(maximumSize, maximumSize, maximumSize);
        trailRend.startWidth = gameObject.transform.localScale.x;
    }

    public void IncreaseBallSpeed() {
        // Mode 5 adds a quarter step, which OnCollisionEnter applies on every collision, and mode
        // 1 adds a second full step. Example: speedUpAmount 4 and speed 10 give 11 in mode 5, 18
        // in mode 1 and 14 otherwise, before the cap.
        if (GameController.instance.powerUpMode == 5) {
            currentSpeed += (speedUpAmount * 0.25f);
        }
        else {
            currentSpeed += speedUpAmount;
        }

        if (GameController.instance.powerUpMode == 1){
            currentSpeed += speedUpAmount;
        }

        // Clamps to maxSpeed, which Start raises to 24 in mode 5.
        if (currentSpeed > maxSpeed) {
            currentSpeed = maxSpeed;
        }
    }
}
