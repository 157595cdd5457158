/*
 * Runs the player character: Update counts down the jump, attack, slide, push, hurt and hammer
 * timers and drives animation, sound and facing, while FixedUpdate calls updatePosition, which
 * turns the same flags into rigidbody motion. Input methods such as ApplyThrow, ApplyAttack,
 * OnBounce and start_slide only set timers and flags; the two loops act on them. Collision
 * callbacks plus the capsule casts in CheckGrounded and CheckHead set isGrounded, curGroundedObj
 * and groundNormal, which the next physics step reads. HP is kept in half-units in curHp and shown
 * as half of that, rounded up. Hurt, death and resurrection switch GameState.state, which gates
 * both loops. Awake must run first: it sets the static self, caches the collider size and config,
 * and fills curHp.
 */
using System;
using UnityEngine;
using LanbeRa;

public class PlayerControl : MonoBehaviour
{
    #region
    /// <summary>
    /// Set in Awake, so the last PlayerControl to wake is the one other scripts reach through this
    /// field.
    /// </summary>
    public static PlayerControl self;

    private Animator animator; //anim controler

    /// <summary>
    /// Multiplies speed into horizontal velocity in units per second; with force 10 and speed -1,
    /// moveSpeed.x becomes -10.
    /// </summary>
    public float force;
    public float slideForce;
    public float jumpForce;
    /// <summary>
    /// Used both as an acceleration and in the jump arc jumpForce + gravity * jumpTime. It has to
    /// be negative for a jump to reach its top and clear isJumping.
    /// </summary>
    public float gravity;

    public Flight flight;

    public float checkPointOffset; //offset between center and check point  
    public float checkPointRadius;

    public Transform headTransform;
    public Transform frontTransform;

    /// <summary>
    /// While secondJumpTime is positive, the capsule grows toward height 2 * 1.8 = 3.6 and radius
    /// 1.8.
    /// </summary>
    private float attackColliderRadius = 1.8f;

    /// <summary>
    /// Seconds since the last jump or bounce started. It is reset to 0 at each start and feeds the
    /// arc formula in updatePosition.
    /// </summary>
    private float jumpTime;
    /// <summary>
    /// Hand-off flag: updatePosition sets it to 0.1 when a jump request is accepted. Update sees a
    /// positive value, starts the jump once and sets it to -1.
    /// </summary>
    public float jumpFadeTime;
    /// <summary>
    /// Length of the secondJumpTime window. During it the collider is enlarged and ApplyThrow
    /// refuses to throw.
    /// </summary>
    public float secondJumpLastTime = 0.5f;
    public float attackFadeTime = 2f;
    /// <summary>
    /// Half-period of the hurt blink; with 0.2 the body shows for 0.2 s, then hides for 0.2 s.
    /// </summary>
    public float flashFadeTime = 0.2f;

    /// <summary>
    /// Signed move input in the range -1 to 1. A slide overrides it with ±1, or with 0 while
    /// slideInit is set.
    /// </summary>
    public float speed;
    public bool isTouched; //is touch UI despisely
    int direction; //-1 is left ;1 is right

    /// <summary>
    /// 1 gives a yaw of 90 (facing right) and 0 gives 270; values in between blend the turn.
    /// </summary>
    [HideInNormalInspectorAttribute] public float turnTime; //rotate animation time
    [HideInNormalInspectorAttribute] public bool isGrounded;

    /// <summary>
    /// The object last stood on. When it is deactivated or destroyed, updatePosition clears
    /// isGrounded.
    /// </summary>
    private GameObject curGroundedObj;
    private bool isHead;
    /// <summary>
    /// A request while firstJump is false becomes the first jump; a request while secondJump is
    /// false becomes the double jump. Requests beyond that are dropped. Landing clears both flags.
    /// </summary>
    private bool firstJump;
    private bool secondJump;
    private float secondJumpTime;
    /// <summary>
    /// A positive value is a pending jump request. updatePosition consumes it by setting -1, and
    /// Update counts it down, so a request that is not taken expires.
    /// </summary>
    public float wantedJumpTime;

    /// <summary>
    /// While positive, OnHurt, OnExplode and monster attack triggers do nothing.
    /// </summary>
    public float invincibleStopTime;
    /// <summary>
    /// Starts equal to the invincibility time when hurt. Above 2.5 it applies knockback velocity;
    /// above 0 it makes the body blink once isHurtOver is true.
    /// </summary>
    public float injureTime;
    /// <summary>
    /// Signed slide timer: positive slides right and negative slides left, and Update moves it
    /// toward 0. Any nonzero value blocks jumping and throwing.
    /// </summary>
    public float slideStopTime;
    /// <summary>
    /// While true during a slide, speed is held at 0. Landing clears it.
    /// </summary>
    public bool slideInit;
    private float flashStopTime;
    public float magnetTime;

    public Vector3 groundPosition;
    /// <summary>
    /// Contact normal of the ground, used to turn velocity along slopes.
    /// </summary>
    public Vector3 groundNormal;

    public GameObject roleSkin;
    public GameObject[] bodys;
    public GameObject gun;

    public bool isXiongdaDead;
    /// <summary>
    /// While false, Update stops after the blink step and isCanJumpOrThrow refuses.
    /// </summary>
    public bool isHurtOver;

    public ParticleEmitter fallGroundEmitter;
    public ParticleEmitter attackEmitter;

    public AudioClip jumpSound;
    public AudioClip secondJumpSound;
    public AudioClip fallGroundSound;
    public AudioClip manAttackSound;
    public AudioClip bearAttackSound;
    public AudioClip guangtouDeadSound;
    public AudioClip bearHurtSound;
    public AudioClip bearDeadSound;
    public AudioClip pushSound;
    public AudioClip winSound;
    public AudioClip resurrectSound;
    public AudioClip enterSound;

    /// <summary>
    /// Set to 0.2 while touching an obstacle side and moving. While positive, the push animation
    /// and sound play and the velocity is set directly.
    /// </summary>
    private float pushTime;
    /// <summary>
    /// Update adds one nut each time this timer runs out while nutAddLimit is above zero, then
    /// restarts it at 30 seconds.
    /// </summary>
    private float nutAddTime;
    private int nutAddLimit;
    /// <summary>
    /// When set, each survived hit has a hpRevertChance percent chance (0–100) to restore 2
    /// half-units.
    /// </summary>
    private bool petHpRevert;
    private int hpRevertChance;

    /// <summary>
    /// Size captured from the collider in Awake; AdjustCollider eases the current pair back to it.
    /// </summary>
    private float normalColliderRadius;
    private float normalColliderHeight;
    private float currentColliderRadius;
    private float currentColliderHeight;
    public CapsuleCollider playerCollider;

    private PlayerConfig playerConfig;
    /// <summary>
    /// Parent x position at the previous physics step, used to measure how far a moving platform
    /// travelled.
    /// </summary>
    private float parentPreX;

    private SplineController spline;
    /// <summary>
    /// Total slide duration. The spline is sampled at the elapsed time splineTime - slideStopTime.
    /// </summary>
    private float splineTime;
    /// <summary>
    /// While true, Update returns at once and updatePosition only pushes the body straight down.
    /// </summary>
    private bool dontmove;
    /// <summary>
    /// Velocity built each physics step. The y part carries over between steps so gravity can build
    /// up.
    /// </summary>
    private Vector3 moveSpeed;

    public GameObject hitPoint;
    [HideInInspector] public bool isHurtBounce;
    public bool isBounceFixed;
    private bool phyChange;

    public event Action resurrectEvent;
    /// <summary>
    /// Fired once by OnInitOver and then cleared, so subscribers must add themselves again before
    /// each start.
    /// </summary>
    public static event Action gameStartOverEvent;

    /// <summary>
    /// Static hooks run just before and just after updatePosition on each physics step that is not
    /// skipped.
    /// </summary>
    public static event Action beforeFixedUpdate;
    public static event Action afterFixedUpdate;
    #endregion

    #region local variables

    /// <summary>
    /// Hashes of animator parameter names, computed once so per-frame Set calls avoid string
    /// hashing.
    /// </summary>
    private int speedHash = Animator.StringToHash("Speed");
    private int attackHash = Animator.StringToHash("Attack");
    private int pushHash = Animator.StringToHash("Push");
    private int directionHash = Animator.StringToHash("Direction");
    private int winHash = Animator.StringToHash("IsWin");

    private int jumpHash = Animator.StringToHash("Jump");
    private int secondJumpTimeHash = Animator.StringToHash("SecondJumpTime");
    private int groundedHash = Animator.StringToHash("IsGrounded");
    private int xiongdaDeadHash = Animator.StringToHash("XiongDaDead");
    private int initHash = Animator.StringToHash("Init");
    private int slideTimeHash = Animator.StringToHash("SlideTime");
    private int heightHash = Animator.StringToHash("Height");
    private int yVelocityHash = Animator.StringToHash("Y_Velocity");
    private int flightHash = Animator.StringToHash("IsFlight");
    private int throwHash = Animator.StringToHash("DoThrow");

    /// <summary>
    /// Full state-path hashes compared against AnimatorStateInfo.nameHash. Base Layer states sit on
    /// layer 0 and the throw states on layer 1.
    /// </summary>
    private int jumpNameHash = Animator.StringToHash("Base Layer.Jump");
    private int doubleJumpHash = Animator.StringToHash("Base Layer.Double Jump");
    private int inAirNameHash = Animator.StringToHash("Base Layer.jump_air");
    private int hurtNameHash = Animator.StringToHash("Base Layer.GuangtouDead");
    private int flightNameHash = Animator.StringToHash("Base Layer.Flight");
    private int throwNameHash = Animator.StringToHash("throw.throw");
    private int hammerNameHash = Animator.StringToHash("throw.hammer");
    private int hammerHash = Animator.StringToHash("UseHammer");
    private int deadNameHash = Animator.StringToHash("Base Layer.XiongdaDead");
    private int normalHash = Animator.StringToHash("Normal");
    private int maxHp = 1;
    /// <summary>
    /// HP in half-units, so two of them make one UI heart.
    /// </summary>
    private int curHp;

    /// <summary>
    /// Set to 1 whenever a collision leaves the player grounded.
    /// </summary>
    public int comboCount;
    private Transform tr;

    /// <summary>
    /// Knockback velocity: x is applied away from the facing direction and y is the vertical launch
    /// speed.
    /// </summary>
    public Vector3 hurtBackVec = new Vector3(15, 30, 0);

    public float propWaitTime = 0.1f;
    public int propXfix = 5;
    public float propXSpeed = 20;
    public float propYSpeed = 10;

    /// <summary>
    /// Position at the last ground and head check; the casts rerun only after the body has moved.
    /// </summary>
    private Vector3 preCheckHGPos;
    /// <summary>
    /// Seconds spent airborne. It gates isFall so that short hops do not count as falls.
    /// </summary>
    private float flyTime;
    private bool doAttack;

    private AnimatorStateInfo stateInfo;
    private bool isInTransition;
    private bool isJumping;
    /// <summary>
    /// Set when falling faster than 5 for more than 0.2 s airborne. It enables stomp hits and the
    /// landing smoke and sound.
    /// </summary>
    private bool isFall;
    /// <summary>
    /// The attack is active while this is positive. A slide sets it to 0.1 every frame, so sliding
    /// also hits monsters.
    /// </summary>
    private float attackStopTime;

    public GameObject attackEffect;

    public GameObject petPosition;
    public PetStruct[] petFbx;
    private GameObject _petFbx;
    private GameObject pet;
    private bool petInit;
    private int petSpeed;

    public bool isBounce;

    public Prop[] prop;
    public Vector3 propMovement;
    /// <summary>
    /// Launch velocity of the current bounce, used in place of jumpForce in the arc while isBounce
    /// is set.
    /// </summary>
    private Vector3 bounceSpeed;

    /// <summary>
    /// True only for the role IDs checked in Awake; it enables the gun show and hide and the gun
    /// particles.
    /// </summary>
    private bool isUseGun = false;

    public bool isUseHammer;
    /// <summary>
    /// Counts down in Update. HandleThrow resets it to hammerInterval, and a hammer throw is
    /// refused while it is positive.
    /// </summary>
    private float hammerCD;
    public float hammerInterval;
    /// <summary>
    /// Set by ApplyThrow and cleared in updatePosition once the throw layer finishes, at which
    /// point the gun is hidden again.
    /// </summary>
    private bool isInThrow
        = false;

    public GameObject throwPrefab;
    public GameObject hammerPrefab;
    /// <summary>
    /// Spawn offset and velocity direction for thrown objects, written for facing right; x is
    /// mirrored by direction.
    /// </summary>
    public Vector3 throwShift;
    public Vector3 throwDirection;
    public float throwForce;

    public AudioClip throwSound;

    #endregion

    private void Awake()
    {
        // Everything below depends on components found here, so other scripts must not use self
        // before Awake has run.
        self = this;
        tr = transform;
        animator = gameObject.GetComponentInChildren<Animator>();
        int curRoleID = GameRecordUtil.GetInt("RoleID");
        isUseGun = curRoleID == 2 || curRoleID == 5;
        setGunVisible(false);
        attackEffect.SetActive(false);

        GameState.state = eGameState.init;
        // The collider's radius and height at this moment become the normal size that
        // AdjustCollider returns to.
        playerCollider = base.collider as CapsuleCollider;
        currentColliderRadius = normalColliderRadius = playerCollider.radius;
        currentColliderHeight = normalColliderHeight = playerCollider.height;
        playerConfig = ConfigManager.Instance.GetConfig<PlayerConfig>("Player");
        isXiongdaDead = false;
        isHurtOver = true;
        // GetRealMaxHp may hand back a stored HP value once and clear it, so this is where a
        // carried-over HP is taken.
        curHp = GetRealMaxHp();
        direction = 1;
        turnTime = 1; //equal 1 means right
        PlayerUpdate.ReadXml();
        phyChange = false;
    }

    #region unity call

    private void Start()
    {
        // Plays the entry sound; the camera then pulls in to z -30 until OnInitOver moves it to
        // -47.
        GameTools.PlayEff(audio, enterSound);

        CameraControl.self.adjustments.z = -30;
    }

    void OnDestroy()
    {
        // A positive OldRoleId is written back as RoleID when the player is destroyed, so the
        // recorded role is restored.
        if (TSingleton<TmpRecordMgr>.Instance.OldRoleId > 0)
            GameRecordUtil.SetInt("RoleID", TSingleton<TmpRecordMgr>.Instance.OldRoleId);
    }

    public void setSuitVisible(bool visible)
    {
        // Null slots are skipped. The hurt blink calls this each frame with the current phase.
        for (int i = 0; i < bodys.Length; ++i)
        {
            if (null != bodys[i])
            {
                bodys[i].SetActive(visible);
            }
        }
    }

    public void setGunVisible(bool visible)
    {
        // A hidden gun is moved to layer 8 and deactivated; a shown gun goes back to layer 0.
        // Characters without a gun ignore the call.
        if (isUseGun && gun != null)
        {
            gun.layer = visible ? 0 : 8;
            gun.SetActive(visible);
        }
    }

    public void setUseHammer(bool useHammer)
    {
        isUseHammer = useHammer;
        animator.SetBool(hammerHash, useHammer);
    }

    public bool isInThrowAnim()
    {
        return isInThrow;
    }

    //to save current HP
    public int GetRealMaxHp()
    {
        // When a stored HP and previous role are recorded, the stored value is returned once and
        // cleared. Later calls return the full value. The RealHP setter and AddUIHP call this too,
        // so a stored value can be used up by them.
        if (TSingleton<TmpRecordMgr>.Instance.OldHp != 0 && TSingleton<TmpRecordMgr>.Instance.OldRoleId > 0)
        {
            int hp = TSingleton<TmpRecordMgr>.Instance.OldHp;
            TSingleton<TmpRecordMgr>.Instance.OldHp = 0;
            return hp;
        }
        // Half-units: a level config life of 3 gives 6.
        return 2 * GetMaxHp();
    }

    public int GetMaxHp()
    {
        int LevelNum = GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID"));
        HeroLevelConfig heroLevelConfig = ConfigManager.Instance.GetHeroLevelConfig(LevelNum);
        return heroLevelConfig.life;
    }

    public bool isCanJumpOrThrow()
    {
        // True only when nothing blocks: no slide, hurt animation finished, alive, not flying or
        // bouncing, running state, and no start panel open.
        return !(slideStopTime != 0 ||
                 !isHurtOver ||
                 isXiongdaDead ||
                 flight.flightEnable ||
                 isBounce ||
                 GameState.state != eGameState.running ||
                 UIManager.instance.IsPanelActive("game_START"));
    }
    #endregion

    #region state control function

    /// <summary>
    /// A positive maxTime slides right and a negative one slides left. With a spline, the transform
    /// follows the curve; for example, maxTime 2 after 0.5 s samples the point at 0.5.
    /// </summary>
    public void start_slide(SplineController control, float maxTime)
    {
        spline = control;
        splineTime = maxTime;
        slideStopTime = maxTime;
        if (spline)
        {
            spline.Setup(false);
        }
    }

    public int Direction
    {
        get { return direction; }
    }

    public void stay()
    {
        // Freezes the player in an idle grounded pose with 5 s of invincibility.
        // animator.Update(2) advances the animator two seconds so the pose settles at once.
        moveSpeed = Vector3.zero;
        speed = 0;
        slideStopTime = 0;
        invincibleStopTime = 5;
        animator.SetFloat(slideTimeHash, slideStopTime);
        animator.SetFloat(speedHash, Mathf.Abs(speed));
        animator.SetBool(groundedHash, true);
        animator.SetBool(pushHash, false);
        animator.SetBool(flightHash, false);
        animator.SetBool(jumpHash, false);
        animator.Update(2);
        dontmove = true;
    }

    public void unstay()
    {
        // Only clears the flag; speed and timers stay as stay() left them.
        dontmove = false;
    }

    #endregion

    #region Moving logic

    private void updatePosition() //called in fixedupdate
    {
        // State is read at the start of each physics step so that all the branches below see the
        // same snapshot.
        stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        isInTransition = animator.IsInTransition(0);
        // The throw and hammer states live on the throw layer (1).
        AnimatorStateInfo throwInfo = animator.GetCurrentAnimatorStateInfo(1);

        // The gun is hidden only after the throw layer has left its state or passed 80%, and no
        // transition is running on it.
        if (isInThrow)
        {
            // The throw ends when the throw layer leaves the throw state or passes 80% of it, and
            // only once no transition is running there, so the gun is not hidden halfway through a
            // blend.
            if (throwInfo.nameHash != throwNameHash || throwInfo.normalizedTime > 0.8f)
            {
                if (!animator.IsInTransition(1))
                {
                    setGunVisible(false);
                    isInThrow = false;
                    if (isUseGun)
                        animator.ResetTrigger(throwHash);
                }
            }
        }

        //do nothing,do not update y
        if (throwInfo.nameHash == throwNameHash || throwInfo.nameHash == hammerNameHash)
        {
            // During a throw or hammer swing, horizontal motion stops and the body is pulled down
            // at a fixed speed.
            rigidbody.velocity = new Vector3(0, -9.8f, 0);
            return;
        }

        if (dontmove)
        {
            rigidbody.velocity = new Vector3(0, -9.8f, 0);
            return;
        }

        // During the first 80% of the hurt animation, while dead, or in states other than running,
        // init and mission_complete, x is zeroed and the rigidbody is left untouched.
        if ((stateInfo.nameHash == hurtNameHash && stateInfo.normalizedTime <= 0.8f) ||
            isXiongdaDead || (GameState.state != eGameState.running && GameState.state != eGameState.init &&
            GameState.state != eGameState.mission_complete))
        {
            moveSpeed.x = 0;
            return;
        }

        if (rigidbody.IsSleeping())
        {
            rigidbody.WakeUp();
        }

        // Casting again only after a move saves work while the body stands still.
        if (preCheckHGPos != tr.position)
        {
            preCheckHGPos = tr.position;
            CheckGrounded();
            CheckHead();
        }

        if (isGrounded)
        {
            // An object that has been destroyed or deactivated under the player no longer counts
            // as ground.
            if (null == curGroundedObj || (!curGroundedObj.activeSelf))
            {
                isGrounded = false;
            }
        }

        if (!isGrounded)
        {
            flyTime += Time.deltaTime;
            // Example: after 0.3 s in the air with y at -8, isFall becomes true; a brief drop at
            // -8 lasting 0.1 s does not.
            if (moveSpeed.y < -5 && flyTime > 0.2f)
            {
                isFall = true;
            }
        }
        else
        {
            flyTime = 0;
            slideInit = false;
        }

        // The speed parameter is not changed while layer 0 is blending.
        if (!isInTransition)
        {
            animator.SetFloat(speedHash, Mathf.Abs(speed));
        }

        animator.SetBool(groundedHash, isGrounded);

        // The jump ends at its top, when y turns negative; from then on the airborne branch
        // integrates gravity.
        if (isJumping && moveSpeed.y < 0)
        {
            isJumping = false;
            animator.SetBool(jumpHash, isJumping);
        }
        // Landing without an active jump resets the counters, so the next request is a first jump
        // again.
        if (isGrounded && !isJumping)
        {
            if (firstJump || secondJump)
            {
                firstJump = secondJump = false;
            }
        }

        //apply jump
        if (wantedJumpTime > 0)
        {
            // Consumed whether or not a jump follows, so a third press in the air is simply
            // dropped.
            wantedJumpTime = -1f;
            if (!firstJump)
            {
                jumpFadeTime = 0.1f;
                firstJump = true;
                secondJump = false;
            }
            else if (!secondJump)
            {
                secondJump = true;
                jumpFadeTime = 0.1f;
            }
        }

        // The flash layer is used while the capsule's middle overlaps a platform or while rising
        // faster than 20. The player layer returns once falling faster than 20; between those
        // speeds the layer is kept.
        if (Physics.CheckSphere(tr.position + playerCollider.center,
                playerCollider.height / 2 - playerCollider.radius,
                Layer.platform) ||
            moveSpeed.y > 20)
        {
            gameObject.layer = Layer.PlayerFlashIndex;
        }
        else if (moveSpeed.y < -20)
        {
            gameObject.layer = Layer.playerIndex;
        }

        jumpTime += Time.deltaTime;

        flight.fligtObject.SetActive(flight.flightEnable);
        // Jump arc example: with jumpForce 30 and gravity -60, y is 15 after 0.25 s and reaches 0
        // at 0.5 s, which then ends isJumping.
        if (isJumping)
        {
            if (isBounce)
                moveSpeed.y = bounceSpeed.y + gravity * jumpTime;
            else
                moveSpeed.y = jumpForce + gravity * jumpTime;
        }
        else if (flight.flightEnable)
        {
            // Flight sets a fixed vertical speed while the button is held, and a fixed fall speed
            // otherwise.
            moveSpeed.y = flight.isFlightPressed ? flight.flightForce : flight.flightGravity;
        }
        else if (!isGrounded)
        {
            moveSpeed.y += gravity * Time.deltaTime;
        }
        else
        {
            // Knockback lifts only during the first part of the injury; for example, an
            // invincibility time of 3 leaves 0.5 s with injureTime above 2.5.
            if (injureTime > 2.5f)
                moveSpeed.y = hurtBackVec.y + gravity * jumpTime;
            else
                moveSpeed.y = 0;
        }


        if (slideStopTime != 0)
        {
            // A spline slide moves the transform directly and zeroes velocity, so none of the
            // later motion branches move it.
            if (spline != null)
            {
                tr.position = spline.getPointAtTime(splineTime - slideStopTime);
                moveSpeed = Vector3.zero;
            }
            else
            {
                // Without a spline, x eases down as the slide runs out. Lerp clamps t, so with
                // slideForce 20 and speed 1, a slideStopTime of 2 or more gives 20 and 1 gives 10.
                moveSpeed.x = Mathf.Lerp(0, slideForce * speed, Mathf.Abs(slideStopTime / 2));
            }
        }
        else if (tr.parent)
        {
            // Platform speed scaled by the input strength. It is zeroed when the platform moves
            // the same way as the input, so only an opposing platform is countered.
            float platvel = (tr.parent.position.x - parentPreX) * 2 * Mathf.Abs(speed) / Time.deltaTime;

            if (Mathf.Sign(tr.parent.position.x - parentPreX) == Mathf.Sign(speed))
            {
                platvel = 0;
            }

            // Example: a parent that moved -0.1 in a 0.02 s step with speed 1 gives platvel -10,
            // so x becomes force + 10.
            moveSpeed.x = force * speed - platvel;
            parentPreX = tr.parent.position.x;
        }
        else if (isBounce && Mathf.Abs(moveSpeed.x) > 0.01)
        {
            moveSpeed.x = force * speed + bounceSpeed.x;
        }
        else
        {
            if (injureTime > 2.5f)
                moveSpeed.x = hurtBackVec.x * -direction;
            else
                moveSpeed.x = force * speed;
        }

        moveSpeed.z = 0;
        // On ground, velocity is turned along the slope. right × normal lies along the surface; on
        // flat ground it is ±x, so the speed is unchanged. The sign flip keeps the horizontal
        // heading. z stays 0 because only x and y are copied.
        if (isGrounded && !isBounce && !isJumping && moveSpeed != Vector3.zero && injureTime < 2.5)
        {
            Vector3 slopeSpeed=moveSpeed;
            Vector3 projectSpeedDir = Vector3.Cross(tr.right,groundNormal).normalized;
            float projectSpeedMagnitude = Mathf.Sqrt(moveSpeed.sqrMagnitude / projectSpeedDir.sqrMagnitude);
            slopeSpeed.x=projectSpeedMagnitude*projectSpeedDir.x;
            slopeSpeed.y=projectSpeedMagnitude*projectSpeedDir.y;
            if (moveSpeed.x*slopeSpeed.x<0)
            {
                slopeSpeed*=-1;
            }
            moveSpeed = slopeSpeed;
        }

        //apply velocity  
        if (moveSpeed.y <= -20)
        {
            if (rigidbody.velocity == Vector3.zero)
                rigidbody.velocity = moveSpeed;
            rigidbody.AddForce(0, gravity, 0);
        }
        else if (pushTime > 0)
        {
            rigidbody.velocity = moveSpeed;
        }
        else
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.MovePosition(rigidbody.position + moveSpeed * Time.deltaTime);
            if (isGrounded && curGroundedObj)
            {
                rigidbody.AddForce(0, 2 * gravity, 0);
            }
        }
        // The bounce and hurt-bounce flags end together with the jump phase they started.
        if (!isJumping)
        {
            isBounce = false;   
            isHurtBounce=false;           
        }      
    }

    private void Update()
    {
        if (dontmove)
            return;

        // Open shop or gift panels, or death, make the body kinematic. FixedUpdate then skips
        // movement until this branch turns it back.
        if (UIManager.instance.IsPanelActive("nut_pay_panel") ||
            UIManager.instance.IsPanelActive("hongbaoPanel") ||
            UIManager.instance.IsPanelActive("GiftBagPanel") ||
            UIManager.instance.IsPanelActive("RoleSelectPanel")||
            GameState.state == eGameState.dead)
        {
            rigidbody.isKinematic = true;          
            return;
        }
        else
        {
            if (rigidbody.isKinematic == true)
            {         
                rigidbody.isKinematic = false;              
            }
        }

        stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        isInTransition = animator.IsInTransition(0);

        // Re-forces the death state if anything moved the animator out of it.
        if (isXiongdaDead && (stateInfo.nameHash != deadNameHash))
        {
            animator.SetTrigger(xiongdaDeadHash);
            animator.CrossFade(deadNameHash, 0.01f);
        }

        invincibleStopTime -= Time.deltaTime;
        // The hurt ends when invincibility runs out or the hurt animation passes 80%, whichever
        // comes first.
        if (invincibleStopTime <= 0 || (stateInfo.nameHash == hurtNameHash && stateInfo.normalizedTime > 0.8f))
        {
            isHurtOver = true;
        }
        injureTime -= Time.deltaTime;
        if (injureTime > 0 && isHurtOver)
        {
            //Flash effect
            flashStopTime -= Time.deltaTime;
            // flashStopTime falls from +flashFadeTime to -flashFadeTime and then wraps, so the
            // body is visible in the positive half of each cycle.
            if (flashStopTime < -flashFadeTime)
            {
                flashStopTime = flashFadeTime;
            }
            setSuitVisible(flashStopTime > 0);
        }
        else
        {
            setSuitVisible(true);
        }

        // Everything below is gameplay input, skipped while hurt, dead or not in a running state.
        if (isHurtOver == false || isXiongdaDead ||
            (GameState.state != eGameState.running && GameState.state != eGameState.mission_complete))
        {
            return;
        }

        ApplyMagnet();

        nutAddTime -= Time.deltaTime;
        if (nutAddTime < 0 && nutAddLimit > 0)
        {
            TSingleton<TmpRecordMgr>.Instance.playerStat.NutCount++;
            nutAddLimit--;
            nutAddTime = 30f;
            PlayPanel.self.UpdateUI();
        }

        // MoveTowards approaches 0 from either sign without overshooting.
        slideStopTime = Mathf.MoveTowards(slideStopTime, 0, Time.deltaTime);

        if (animator.GetFloat(slideTimeHash) != Mathf.Abs(slideStopTime))
        {
            animator.SetFloat(slideTimeHash, Mathf.Abs(slideStopTime));
        }

        if (slideStopTime > 0)
        {
            speed = slideInit ? 0 : 1;
            attackStopTime = 0.1f;
        }
        else if (slideStopTime < 0)
        {
            speed = slideInit ? 0 : -1;
            attackStopTime = 0.1f;
        }

        //save last direction
        if (speed > Single.Epsilon)
        {
            direction = 1;
        }
        else if (speed < Single.Epsilon && speed < -Single.Epsilon)
        {
            direction = -1;
        }

        // Flight forces turnTime to 1 (facing right). Otherwise it is clamped so the Lerp below
        // stays between 270 and 90.
        turnTime = flight.flightEnable ? 1f : Mathf.Clamp(turnTime, 0, 1);
        tr.rotation = (Quaternion.Euler(0, Mathf.Lerp(270f, 90f, turnTime), 0));

        //fade to direction
        turnTime = Mathf.Lerp(turnTime, direction == 1 ? 1 : 0, Time.deltaTime * 10);

        wantedJumpTime = wantedJumpTime - Time.deltaTime;

        jumpFadeTime -= Time.deltaTime;

        // Runs once per accepted jump request. Sounds, the double-jump cross-fade and the jump
        // bool are skipped while attackStopTime is not negative, which includes every slide frame.
        if (jumpFadeTime > 0)
        {
            jumpFadeTime = -1f;
            if (attackStopTime < 0f)
            {
                if (!secondJump)
                {
                    GameTools.PlayEff(audio, jumpSound);
                }
                else
                {
                    secondJumpTime = secondJumpLastTime;
                    animator.CrossFade(doubleJumpHash, 0.1f);
                    GameTools.PlayEff(audio, secondJumpSound);
                    CastSmoke();
                }
            }
            isJumping = true;
            jumpTime = 0;
            if (attackStopTime < 0f && !secondJump)
            {
                animator.SetBool(jumpHash, isJumping);
            }
            // Only the first value; updatePosition recomputes y from jumpTime on the next physics
            // step.
            moveSpeed.y = jumpForce;
            animator.SetBool(groundedHash, false);
        }

        secondJumpTime -= Time.deltaTime;
        animator.SetFloat(secondJumpTimeHash, secondJumpTime);

        // The double-jump window grows the collider toward the attack size.
        if (secondJumpTime > 0)
        {
            AdjustCollider(2 * attackColliderRadius, attackColliderRadius);
        }

        hammerCD -= Time.deltaTime;

        attackStopTime -= Time.deltaTime;

        animator.SetBool(attackHash, attackStopTime > 0);

        // A slide sets attackStopTime to 0.1, and it drops below that within the same frame, so
        // the effect shows only for real attacks.
        attackEffect.SetActive(attackStopTime>0.1f);

        // The attack clip loops while the attack lasts and is stopped once the attack ends, only
        // if it is still the playing clip.
        if (attackStopTime > 0f)
        {
            if (manAttackSound != null)
            {
                if (audio.clip != bearAttackSound)
                    audio.clip = bearAttackSound;
                if (!audio.isPlaying)
                    audio.Play();
            }
            attackEmitter.Emit();
        }
        else if (audio.isPlaying && audio.clip == bearAttackSound)
        {
            audio.Stop();
            audio.clip = null;
        }
        // The collider eases back to its normal size only when neither the double-jump window nor
        // the attack is active.
        if (secondJumpTime < 0f && attackStopTime < 0f)
        {
            AdjustCollider(normalColliderHeight, normalColliderRadius);
        }

        pushTime -= Time.deltaTime;
        // The push sound and animation run while moving against an obstacle side, and stop when
        // input stops or contact has not refreshed pushTime.
        if (speed != 0 && pushTime > 0f)
        {
            if (pushSound != null)
            {
                if (audio.clip != pushSound)
                {
                    audio.clip = pushSound;
                }
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
            animator.SetBool(pushHash, true);
        }
        if (speed == 0 || pushTime < 0f)
        {
            if (audio.isPlaying && audio.clip == pushSound)
            {
                audio.Stop();
                audio.clip = null;
            }
            animator.SetBool(pushHash, false);
        }
    }

    private void FixedUpdate()
    {
        // Open payment panels pause movement, and so does a kinematic body, which covers death and
        // the panels checked in Update.
        if (UIManager.instance.IsPanelActive("nut_pay_panel") ||
           UIManager.instance.IsPanelActive("hongbaoPanel") ||
           UIManager.instance.IsPanelActive("GiftBagPanel"))
        {          
            return;
        }
        else
        {
            if (rigidbody.isKinematic == true)
            {
                return;
            }
        }

        if (beforeFixedUpdate != null)
        {
            beforeFixedUpdate();
        }
        updatePosition();
        if (afterFixedUpdate != null)
        {
            afterFixedUpdate();
        }
    }

    #endregion

    #region collider logic

    private void OnTriggerEnter(Collider other)
    {
        // A monster's detection range takes an attack hit while attacking, or a stomp hit while
        // falling.
        if (other.gameObject.layer == Layer.MonsterTriggerIndex) //monster detect range
        {
            if (attackStopTime > 0f)
            {
                other.transform.SendMessage("OnHit", SendMessageOptions.DontRequireReceiver);
            }
            else if (isFall)
            {
                other.transform.SendMessage("OnStepHit", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (other.gameObject.layer == Layer.MonsterAttackIndex) //other's attck 
        {
            // An active attack, a fall or invincibility makes the player immune. Hammer users are
            // never hurt by this path, and others lose one half-unit.
            if (attackStopTime > 0f || isFall || invincibleStopTime>0)
            {
                return;
            }
            else
            {
                if (!isUseHammer)
                    OnHurt(0, true);
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        // Entering and staying share one handler, so a first contact already sets ground and push
        // state.
        OnCollisionStay(col);
    }

    void OnCollisionExit(Collision col)
    {
        if (col.gameObject == curGroundedObj)
        {
            isGrounded = false;
        }
    }

    /// <summary>
    /// Classifies each contact by its distance from the capsule's bottom point (the transform
    /// origin) and its top point at the current height. Near the bottom means ground, far from both
    /// means side, and near the top means head or crush.
    /// </summary>
    void OnCollisionStay(Collision col)
    {
        int layer = col.gameObject.layer;

        // Coins and props never affect ground or push state.
        if (layer == Layer.coinIndex || layer == Layer.PropIndex)
        {
            return;
        }

        bool isCrushed = false;
        bool obstacleSide = false;
        bool detectGrounded = false;

        float radius = playerCollider.radius;

        foreach (ContactPoint contact in col.contacts)
        {
            if (collider.gameObject != gameObject)
            {
                continue;
            }

            float lowerDistance, upperDistance;
            lowerDistance = (contact.point - tr.position).magnitude;
            upperDistance = (contact.point - (tr.position + Vector3.up * currentColliderHeight)).magnitude;

            // A contact farther than the radius from both ends lies on the cylinder part of the
            // capsule, which counts as a side.
            if (lowerDistance > radius && upperDistance > radius)
            {
                //contact point on the capsule border
                obstacleSide = true;
                continue;
            }
            else
            {
                if (lowerDistance <= radius)
                {
                    // While flying, bottom contacts still report ground to the camera and the
                    // object but do not ground the player.
                    if (!flight.flightEnable)
                    {
                        detectGrounded = true;
                        isGrounded = true;
                        isBounceFixed = false; //fix晃动
                        curGroundedObj = col.gameObject;

                    }
                    groundNormal = contact.normal;

                    CameraControl.self.OnGround(tr.position.y);
                    col.transform.SendMessage("OnGrounded", SendMessageOptions.DontRequireReceiver);
                    continue;
                }
                else
                {
                    // Pressure from above by a static or kinematic obstacle counts as crushing; a
                    // dynamic obstacle only counts as a side push.
                    if (col.rigidbody == null || col.rigidbody.isKinematic)
                    {
                        if (layer == Layer.obstacleIndex)
                        {
                            isCrushed = true;
                        }
                    }
                    else if (layer == Layer.obstacleIndex)
                    {
                        obstacleSide = true;
                    }
                }
            }

            //judge player bump head
            if ((isJumping || flight.flightEnable) &&
                contact.point.x > playerCollider.bounds.min.x &&
                contact.point.x < playerCollider.bounds.max.x)
            {
                moveSpeed.y = 0;
                animator.SetBool(jumpHash, isJumping = false);
                col.collider.SendMessage("OnHead", contact.point, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Refreshed only while a side contact continues with input held, so pushTime runs out
        // about 0.2 s after either stops.
        pushTime = (obstacleSide && speed != 0) ? 0.2f : pushTime;

        // If this object was the ground but gave no bottom contact this step, the player walked
        // off it.
        if (!detectGrounded && isGrounded && curGroundedObj == col.gameObject)
        {
            isGrounded = false;
        }

        if (isGrounded)
        {
            comboCount = 1;           
        }

        // The landing smoke and sound play once per fall, because isFall is cleared here.
        if (isFall && isGrounded)
        {
            CastSmoke();
            GameTools.PlayEff(audio, fallGroundSound);
            isFall = false;
        }

        // Death needs both ground underneath and an obstacle pressing from above.
        if (isGrounded && isCrushed)
        {
            DirectDead();
        }
    }

    void CheckGrounded()
    {
        // bottomCenter and topCenter are the centers of the capsule's end spheres; with center y
        // 1, height 2 and radius 0.5 they sit 0.5 and 1.5 above the origin.
        Vector3 bottomCenter = tr.position + playerCollider.center +
                     Vector3.up * (-playerCollider.height * 0.5f + playerCollider.radius);
        Vector3 topCenter = bottomCenter + Vector3.up * (playerCollider.height - 2f * playerCollider.radius);
        // Sweeps the player's own capsule 1 unit down and collects everything below.
        RaycastHit[] hits = Physics.CapsuleCastAll(bottomCenter, topCenter,
            playerCollider.radius, Vector3.down, 1.0f);
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; ++i)
            {
                if (hits[i].transform != tr)
                {
                    if (!hits[i].collider.isTrigger)
                    {
                        CameraControl.self.OnGround(tr.position.y);
                        // Standing above a platform switches back to the player layer so the
                        // platform can hold the player.
                        if (hits[i].transform.gameObject.layer == Layer.platformIndex)
                        {
                            gameObject.layer = Layer.playerIndex;
                        }
                        if (hits[i].transform.gameObject.layer == Layer.backgroundIndex)
                        {
                            // Loose background bodies under the player are pushed by the player's
                            // velocity.
                            hits[i].rigidbody.AddForce(rigidbody.velocity);
                        }
                    }
                    // Sent for trigger hits as well; a falling player sends OnGrounded and a
                    // standing one sends OnStand.
                    hits[i].transform.SendMessage(isFall ? "OnGrounded" : "OnStand", SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        // The ray starts 1 unit above the origin, so the height it reports includes that unit.
        Ray downRay = new Ray(tr.position + Vector3.up, Vector3.down);
        RaycastHit hit;
        float height = 0;
        if (Physics.Raycast(downRay, out hit))
        {
            height = hit.distance;
            animator.SetFloat(heightHash, height);
        }

        // Vertical speed is fed to the animator only while airborne with more than 1 unit of ray
        // distance below.
        if (!isGrounded && height > 1)
        {
            animator.SetFloat(yVelocityHash, moveSpeed.y);
        }
    }
    void CheckGroundPlatform()
    {
    }
    void CheckHead()
    {
        //hit top detect
        Vector3 bottomCenter = transform.position + playerCollider.center +
                     Vector3.up * (-playerCollider.height * 0.5f + playerCollider.radius);
        Vector3 topCenter = bottomCenter + Vector3.up * (playerCollider.height - 2f * playerCollider.radius);
        // The same sweep upward: a platform overhead switches to the flash layer.
        RaycastHit[] hits = Physics.CapsuleCastAll(bottomCenter, topCenter,
            playerCollider.radius, Vector3.up, 1.0f);
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; ++i)
            {
                if (hits[i].transform != tr)
                {
                    if (hits[i].transform.gameObject.layer == Layer.platformIndex)
                    {
                        gameObject.layer = Layer.PlayerFlashIndex;
                    }
                    if (hits[i].transform.gameObject.layer == Layer.backgroundIndex)
                    {
                        hits[i].rigidbody.AddForce(rigidbody.velocity);
                    }
                }
            }
        }
    }
  
    #endregion

    public void OnParent(Transform newParent)
    {
        tr.parent = newParent;
        // Seeding the previous x means the first physics step on the new parent sees no platform
        // movement.
        parentPreX = newParent.transform.position.x;
    }

    public void OnBounce(float bounceForce, Vector3 bounceDirection, bool isFixed)
    {
        // A new bounce is ignored until the current one ends, which happens when its jump phase
        // ends in updatePosition.
        if (isBounce)
        {
            Debug.Log("player is onbounce already");
            return;
        }
        isBounceFixed = isFixed;
        Vector3 bounce = bounceDirection * bounceForce;

        if (slideStopTime == 0)
            GameTools.PlayEff(audio, throwSound);
        // Clears the jump counters, so the next jump request after a bounce counts as a first
        // jump.
        firstJump = false;
        secondJump = false;
        isBounce = true;
        isJumping = true;
        jumpTime = 0;
        bounceSpeed = bounce;
        moveSpeed = bounce;
        if (attackStopTime < 0f && !flight.flightEnable)
        {
            animator.SetBool(jumpHash, isJumping);
        }

        // A fixed bounce locks input to the sign of x; for example, direction (-0.5, 1) sets speed
        // to -1.
        if (isFixed)
            speed = System.Convert.ToInt32(bounceDirection.x / Mathf.Abs(bounceDirection.x));
    }

    public void OnBounce(float bounceForce)
    {
        // Bounces straight up without changing speed.
        OnBounce(bounceForce, Vector3.up, false);    
    }

    #region skill animation logic

    private void CastSmoke()
    {
        fallGroundEmitter.Emit(30);
    }

    public void MangetStart()
    {
        // ApplyMagnet acts while this timer stays at zero or above.
        magnetTime = playerConfig.magnetLastTime;
    }

    private void ApplyMagnet()
    {
        magnetTime -= Time.deltaTime;
        if (magnetTime < 0f)
        {
            return;
        }
        // Every frame while the magnet lasts, every collider in range on the configured layers is
        // sent OnMagnet.
        Collider[] cols = Physics.OverlapSphere(tr.position, playerConfig.magnetRadius, (int)playerConfig.magnetLayer);
        if (cols.Length > 0)
        {
            for (int i = 0; i < cols.Length; ++i)
            {
                cols[i].SendMessage("OnMagnet", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void ApplyAttack()
    {
        // A repeated attack only extends the timer and does not restart the animation.
        if (attackStopTime > 0)
        {
            attackStopTime = attackFadeTime;
            return;
        }
        animator.CrossFade(attackHash, 0.2f);
        attackStopTime = attackFadeTime;
    }

    public void ApplyThrow()
    {
        // Refused during the double-jump window, whenever isCanJumpOrThrow is false, and during
        // the hammer cooldown.
        if (secondJumpTime > 0 || !isCanJumpOrThrow())
        {
            return;
        }

        if (isUseHammer && hammerCD > 0 )
        {
            return;
        }

        // With no nuts, no endless ammo and no hammer, the pay panel opens in place of the running
        // panel, its offer is chosen by the first-purchase flag, and nothing is thrown.
        if (TSingleton<TmpRecordMgr>.Instance.playerStat.NutCount <= 0 && !DataUtil.GetBool("Endlessbullet") &&
            !isUseHammer)
        {
            UIManager.instance.ShowPanel("nut_pay_panel", 0);
            UIManager.instance.HidePanel("game_running", false);
            if (!DataUtil.GetBool("FristBuybullet")) // 第一次购买
            {
                NutPayPanel.self.setPayID(ChargeID.FirstBulletGift); 
                TSingleton<LogSender>.Instance.sendPageLog(2, "游戏运行界面", "特价弹药", "备注");
            }
            else
            {
                TSingleton<LogSender>.Instance.sendPageLog(2, "游戏运行界面", "无限弹药", "备注");
                NutPayPanel.self.setPayID(ChargeID.BulletGift);
            }
            return;
        }
        // Only flags the throw and fires the animator; HandleThrow spends the nut and spawns the
        // projectile.
        isInThrow = true;
        if (isUseHammer)
        {
            animator.SetBool(hammerHash, true);
        }
        animator.SetTrigger(throwHash);
    }

    public void HandleThrow()
    {
        // Every throw restarts the hammer cooldown, nut throws included.
        hammerCD = hammerInterval;
        // Endless ammo throws with no nuts left: none is spent or recorded then.
        if (!isUseHammer && TSingleton<TmpRecordMgr>.Instance.playerStat.NutCount > 0)
        {
            TSingleton<TmpRecordMgr>.Instance.playerStat.NutCount -= 1;
            TSingleton<TmpRecordMgr>.Instance.AddCostItem(7, 1); //道具id是 7
        }
        PlayPanel.self.UpdateUI();
        animator.ResetTrigger(throwHash);
        // Example: throwShift (2, 1, 0) facing left spawns at (-2, 1, 0) from the player.
        Vector3 throwOffset = throwShift;
        throwOffset.x *= direction;
        GameObject thrownObject = null;
        if (isUseHammer && hammerPrefab != null)
        {
            thrownObject = (GameObject) Instantiate(hammerPrefab, transform.position + throwOffset, throwPrefab.transform.rotation);
        }
        else
        {
            thrownObject = (GameObject) Instantiate(throwPrefab, transform.position + throwOffset, throwPrefab.transform.rotation);
            
        }
        // Left-facing projectiles are turned 180 degrees about y.
        if (direction < 0)
        {
            thrownObject.transform.eulerAngles += new Vector3(0, 180, 0);
        }
        if (isUseGun && gun != null && gun.activeSelf)
        {
            ParticleSystem gunEffect = gun.GetComponentInChildren<ParticleSystem>();
            if (gunEffect != null)
            {
                gunEffect.Play();
            }
        }
        // Velocity and sound apply only to projectiles with a non-kinematic rigidbody; x is
        // mirrored like the offset.
        if (null!=thrownObject.rigidbody && !thrownObject.rigidbody.isKinematic)
        {
            Vector3 throwVelocity = throwDirection * throwForce;
            throwVelocity.x *= direction;
            thrownObject.rigidbody.velocity = throwVelocity;
            GameTools.PlayEff(audio, throwSound);
        }
    }

    public GameObject stepEffect;

    public void ApplyStep()
    {
        GameObject step = (GameObject)Instantiate(stepEffect, transform.position, Quaternion.identity);
        step.SetActive(true);
    }

    #endregion

    #region prop control logic

    public void FlightEnable()
    {
        // Both flight methods return early when already in the target state, so the ±90 skin
        // rotation cannot stack.
        if (flight.flightEnable)
            return;
        flight.flightEnable = true;
        animator.SetBool(flightHash, true);
        animator.CrossFade(flightNameHash, 0.1f);
        roleSkin.transform.eulerAngles += new Vector3(0, 90, 0);

        // Throwing is unavailable while flying, and the button comes back in FlightOver.
        PlayPanel.self.throwButton.SetActive(false);
    }

    public void FlightOver()
    {
        if (!flight.flightEnable)
            return;
        flight.flightEnable = false;
        animator.SetBool(flightHash, false);
        roleSkin.transform.eulerAngles -= new Vector3(0, 90, 0);
        PlayPanel.self.throwButton.SetActive(true);
    }

    public void OnHeal(int heal)
    {
        // heal is in hearts: each one adds 2 half-units, clamped to the maximum.
        AddUIHP(heal);
    }

    #endregion

    public void PlayHitEffect(GameObject hitParitcle)
    {
        if (hitParitcle != null && hitPoint != null)
        {
            Instantiate(hitParitcle, hitPoint.transform.position, Quaternion.identity);
        }
    }

    private void OnExplode()
    {
        // All OnExplode overloads lead to the GameObject version.
        OnExplode((GameObject)null);
    }

    private void OnExplode(ExplodeType et)
    {
        OnExplode((GameObject)null);
    }

    private void OnExplode(GameObject hitParitcle)
    {
        PlayHitEffect(hitParitcle);
        // While invincible, only the hit effect plays.
        if (invincibleStopTime > 0)
        {
            return;
        }

        OnHurt();
    }

    public void OnHurt(int dir = 0, bool isHalf = false) {
        // No damage when dead, after the mission is complete, while invincible, or during a
        // rightward slide.
        if (isXiongdaDead|| GameState.state == eGameState.mission_complete || invincibleStopTime > 0f || slideStopTime > 0)
        {
            return;
        }
        // A half hit costs 1 half-unit and a full hit costs 2; from 6, a full hit leaves 4, shown
        // as 2 hearts.
        RealHP -=isHalf?1:2;
        if (RealHP > 0) {
            if (dir != 0) {
                // Knockback from the side given by dir: a bounce of force 20 along the normalized
                // (0.3 * dir, 1). Input stops and the player faces opposite to dir.
                OnBounce (20, new Vector3 (0.3f * dir, 1, 0).normalized, false);
                speed = 0;
                direction = -dir;
                isHurtBounce=true;
            }
            invincibleStopTime = playerConfig.invincibleFadeTime;
            injureTime = invincibleStopTime;
            GameTools.PlayEff (audio, bearHurtSound);

            if (petHpRevert) {
                System.Random random = new System.Random ();
                int roll = random.Next (0, 100);
                // Example: hpRevertChance 25 restores 2 half-units on 25 of the 100 possible
                // rolls.
                if (roll >= 0 && roll < hpRevertChance) {
                    RealHP += 2;
                }
            }
        } else {
            PlayerDead ();
        }
        // The blood UI is refreshed on full hits and when HP lands on a whole heart; half hits
        // from 6 to 5 skip it, and from 5 to 4 they refresh it.
        if (RealHP % 2 == 0||!isHalf)
        {
            PlayPanel.self.UpdateBlood(true);
        }
    }

    public void DirectDead()
    {
        // Death is ignored after completion and when already dead.
        if (GameState.state == eGameState.mission_complete)
            return;
        if (!isXiongdaDead)
        {
            PlayerDead();
        }
    }

    public void PlayerDead()
    {
        // Zeroes slide and speed inline so the animator parameters match at once.
        animator.SetFloat(slideTimeHash, slideStopTime = (0));
        animator.SetFloat(speedHash, Mathf.Abs(speed = (0)));

        isXiongdaDead = true;
        animator.SetTrigger(xiongdaDeadHash);
        animator.CrossFade(deadNameHash, 0.01f);
        // A kinematic body with its collider off takes no more hits. The dead state makes Update
        // return and FixedUpdate skip.
        rigidbody.isKinematic = true;
        collider.enabled = false;

        GameTools.PlayEff(audio, bearDeadSound);
        GameState.state = eGameState.dead;
    }

    public void GameComplete()
    {
        animator.SetFloat(slideTimeHash, Mathf.Abs(slideStopTime = (0)));
        tr.rotation = Quaternion.Euler(0, 90, 0);
        animator.SetTrigger(winHash);
        GameTools.PlayEff(audio, winSound);
    }

    public void Resurrect()
    {
        // Only works when a resurrect point exists, and then it undoes everything PlayerDead did.
        if (ResurrectPoint.tr != null)
        {
            TutorialTrigger.RemoveAll();
            tr.parent = null;
            rigidbody.isKinematic = false;
            collider.enabled = (true);
            tr.position = ResurrectPoint.tr.position;
            tr.rotation = Quaternion.Euler(0, 90, 0);
            moveSpeed = Vector3.zero;
            speed = 0;
            slideStopTime = 0;
            // Gives 5 s of invincibility after respawning.
            invincibleStopTime = 5;
            animator.SetFloat(slideTimeHash, slideStopTime);
            animator.SetFloat(speedHash, Mathf.Abs(speed));
            RealHP = GetRealMaxHp();
            isXiongdaDead = false;
            dontmove = false;
            animator.SetTrigger(initHash);

            GameTools.PlayEff(audio, resurrectSound);

	        // The player stays in init until OnInitOver switches the state to running.
	        GameState.state = eGameState.init;
                
            CameraControl.self.adjustments.z = -30;
            ResurrectPoint.current.ResetObject();
            TSingleton<TmpRecordMgr>.Instance.ReliveCount++;
        }
    }

    public void OnInitOver()
    {
        // Moves from init into play: fires the one-shot start event, shows the running UI and
        // pulls the camera back.
        GameState.state = eGameState.running;
        if (gameStartOverEvent != null)
        {
            gameStartOverEvent();
            gameStartOverEvent = null;
        }
        UIManager.instance.ShowPanel("game_running",0);
        PlayPanel.self.initBtnEnable();
        CameraControl.self.adjustments.z = -47;
    }
    void AdjustCollider(float targetHeight,float targetRadius)
    {
        // Height eases at 20 per second and radius at 10; from height 2 to 3.6 takes 0.08 s.
        currentColliderHeight = Mathf.MoveTowards(currentColliderHeight, targetHeight, 20 * Time.deltaTime);
        currentColliderRadius = Mathf.MoveTowards(currentColliderRadius, targetRadius, 10 * Time.deltaTime);
        if (playerCollider.radius != currentColliderRadius || playerCollider.height != currentColliderHeight)
        {
            playerCollider.radius = currentColliderRadius;
            playerCollider.height = currentColliderHeight;
            Vector3 center = playerCollider.center;
            // Keeping center.y at half the height leaves the capsule bottom at the transform
            // origin, which OnCollisionStay measures from.
            center.y = currentColliderHeight / 2;
            playerCollider.center = center;
        }
    }

    public int RealHP
    {
        get { return curHp; }
        set
        {    
            // Clamped to 0 and the value from GetRealMaxHp.
            curHp = Mathf.Clamp(value, 0, GetRealMaxHp());
        }
    }

    public int UIHP
    {
        // Rounds up, so 5 half-units show as 3 hearts.
        get { return Mathf.CeilToInt(curHp / 2f); }
    }

    public int GetUIHP()
    {
        return Mathf.CeilToInt(curHp / 2f);
    }

    public void AddUIHP(int val)
    {
        curHp = Mathf.Clamp(curHp + 2 * val, 0, GetRealMaxHp());
    }

    /// <summary>
    /// Pet IDs start at 1 and index petFbx[id - 1]. Levels above 3 leave petObject null, and the
    /// parenting below would throw.
    /// </summary>
    public void LoadPet()
    {
        // A pet ID of 0 means no pet, and a level below 1 means it is not unlocked.
        if (Pet_Manager.GetCurPet() == 0)
        {
            return;
        }
        GameObject petObject = null;
        int petLibID = Pet_Manager.GetCurPet();
        int petLibLevel = Pet_Manager.GetPetLevel(petLibID);
        if (petLibLevel < 1)
        {
            return;
        }
        switch (petLibLevel)
        {
            case 1:
                petObject = (GameObject)Instantiate(petFbx[petLibID - 1].level1);
                break;
            case 2:
                petObject = (GameObject)Instantiate(petFbx[petLibID - 1].level2);
                break;
            case 3:
                petObject = (GameObject)Instantiate(petFbx[petLibID - 1].level3);
                break;
        }
        petObject.transform.parent = petPosition.transform;

        petObject.SetActive(true);
        petObject.transform.localRotation = new Quaternion(0, 0, 0, 1);
        petObject.transform.localScale = new Vector3(1, 1, 1);
        petObject.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void petControl()
    {
        if (pet != null)
        {
            float xDistance = petPosition.transform.position.x - pet.transform.position.x;
            float yDistance = petPosition.transform.position.y - pet.transform.position.y;
            // Speed is the distance divided by 0.4, with a floor of 22 units per second; a
            // distance of 12 gives 30.
            petSpeed = (int)(Mathf.Sqrt((xDistance * xDistance + yDistance * yDistance)) / 0.4);            
            if (petSpeed < 22)
            {
                petSpeed = 22;
            }
            // The pet follows the anchor in x and y, at a fixed z of 3.
            pet.transform.position = Vector3.MoveTowards(pet.transform.position, new Vector3(petPosition.transform.position.x, petPosition.transform.position.y,3), petSpeed * Time.deltaTime);
            if ((petPosition.transform.position.x > (transform.position.x - 8)) || (petPosition.transform.position.x < (transform.position.x + 8)))
            {
                pet.transform.rotation = Quaternion.Slerp(pet.transform.rotation, petPosition.transform.rotation, 5 * Time.deltaTime);
            }
        }
    }

    void OnEnable()
    {
        // Tracks the effect volume setting, with the current value applied once on enable.
        GameRecordUtil.EffectEvent += OnEffectChange;
        audio.volume = GameRecordUtil.EffectVolumn;
    }

    void OnEffectChange(float volume)
    {
        audio.volume = volume;
    }

    void OnDisable()
    {
        // Unsubscribing here stops the static event from calling a disabled player.
        GameRecordUtil.EffectEvent -= OnEffectChange;
    }

    public void PlayHammerAni()
    {
        animator.Play("ComeNew");
    }

    public float GetHammerCD()
    {
        // Remaining cooldown as a fraction of the interval; 1.5 s left of 3 gives 0.5, and 0 once
        // it has run out.
        float remainingCD=hammerCD > 0 ? hammerCD : 0;
        return remainingCD/hammerInterval;
    }

    public void SetGuidePos()
    {
        // Snaps the player to a fixed height and marks it grounded, ending any jump in progress.
        transform.position = new Vector3(transform.position.x,19.9f,transform.position.z);
		isJumping = false;
		isGrounded = true;
    }
}
