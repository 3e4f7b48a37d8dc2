/*
 * Runs the player character through a state machine of idle, walk, run, fall, roll, duck-back,
 * attack and weapon states; Start builds every state and transition, and Update steps them with
 * OnLogic each frame. Transition predicates read input from InputHandle, ground contact from
 * PlayerPhyCheck and the public can/is flags on this component. Gravity is applied here every
 * frame after the state logic, while horizontal motion comes from animation deltas passed to the
 * CharacterController by Move or RootMove. The GetWeapon and EndWeapon states are left through
 * named trigger transitions, fired from events or the public Trigger methods.
 */
using UnityEngine;
using FSM;

/// <summary>
/// 玩家状态机
/// </summary>
public class PlayerSM : MonoBehaviour
{
    /// <summary>
    /// Copied from the active state's name every Update; writing it does not change the machine.
    /// </summary>
    public PlayerState nowState;
    private CharacterController cc;
    private InputHandle playerInput;
    private PlayerPhyCheck phyCheck;
    private Camera mainCam;
    private AnimHandle anim;

    /// <summary>
    /// Smoothing time handed to SmoothDampAngle in Move; larger values make the character turn more
    /// slowly toward the camera-relative direction.
    /// </summary>
    public float turnSmoothTime = 0.1f;
    private Vector3 moveSpace;

    [Header("移动")]
    public float walkSpeed;
    public float runSpeed;
    /// <summary>
    /// Ref state for SmoothDampAngle that must persist between Move calls, or the turn restarts
    /// from zero speed each frame.
    /// </summary>
    float turnSmoothVelocity;
    /// <summary>
    /// 用于角色跟着摄像机移动方向
    /// </summary>
    private float targetAngle;

    private float gravity = -9.81f;
    /// <summary>
    /// Only the y component is changed in this class: gravity adds to it every frame, and it is
    /// reset to -2 while grounded.
    /// </summary>
    private Vector3 velocity;

    public bool isRolling;
    public bool isBacking;

    public WeaponBase weaponBase;
    public bool canInteractive;
    /// <summary>
    /// Recomputed every Update from the equip bar, so any value set elsewhere is overwritten on the
    /// next frame.
    /// </summary>
    public bool isEquipWeaponing;
    public bool isGetWeaponing;

    /// <summary>
    /// 能否进行 任意状态到下落
    /// </summary>
    public bool canFall;
    public bool canRoll;
    public bool canDuckBack;
    public bool canAttack;
    public bool canGetWeapon;
    public bool canEndWeapon;
    #region 状态
    IdleState idle;
    FallState fall;
    WalkState walk;
    RunState run;
    RollState roll;
    DuckBackState duckBack;
    AttackState attack;
    GetWeaponState getWeapon;
    EndWeaponState endWeapon;
    #endregion

    #region 转换
    Transition<PlayerState> anyToFall;
    Transition<PlayerState> fallToIdle;

    Transition<PlayerState> idleToWalk;
    Transition<PlayerState> walkToRun;
    Transition<PlayerState> walkToIdle;
    Transition<PlayerState> runToWalk;

    Transition<PlayerState> anyToRoll;
    Transition<PlayerState> rollToIdle;

    Transition<PlayerState> anyToDuckBack;
    Transition<PlayerState> duckBackToIdle;

    Transition<PlayerState> anyToAttack;
    Transition<PlayerState> attackToIdle;

    Transition<PlayerState> anyToGetWeapon;
    Transition<PlayerState> getWeaponToIdle;

    Transition<PlayerState> anyToEndWeapon;
    Transition<PlayerState> endWeaponToIdle;

    Transition<PlayerState> anyToGetWeaponTrigger;
    #endregion

    public StateMachine<PlayerState> playerSM;
    /// <summary>
    /// Components are fetched here because Start passes them into the state constructors, and Unity
    /// runs every Awake before any Start.
    /// </summary>
    private void Awake()
    {
        cc = GetComponent<CharacterController>();
        playerInput = GetComponent<InputHandle>();
        mainCam = Camera.main;
        phyCheck = GetComponent<PlayerPhyCheck>();
        anim = GetComponent<AnimHandle>();

        canFall = true;
        canRoll = true;
        canDuckBack = true;
        canAttack = true;
        canGetWeapon = true;
        // Ending starts disabled while the other actions start enabled; AnyToEndWeapon also needs
        // isGetWeaponing.
        canEndWeapon = false;
        isEquipWeaponing = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        // 实例化状态机
        playerSM = new StateMachine<PlayerState>(true);
        // 实例化状态
        idle = new IdleState(false, playerInput, this, anim);
        fall = new FallState(false, this, playerInput, anim);
        walk = new WalkState(false, playerInput, this, anim, runSpeed);
        run = new RunState(false, playerInput, this, anim, runSpeed);
        roll = new RollState(true, playerInput, this, anim);
        duckBack = new DuckBackState(true, playerInput, this, anim);
        attack = new AttackState(true, this);
        getWeapon = new GetWeaponState(false, this, anim);
        endWeapon = new EndWeaponState(false, this, anim);

        // 实例化转换
        anyToFall = new Transition<PlayerState>(PlayerState.Null, PlayerState.Fall, AnyToFall, true);
        fallToIdle = new Transition<PlayerState>(PlayerState.Fall, PlayerState.Idle, FallToIdle, true);

        idleToWalk = new Transition<PlayerState>(PlayerState.Idle, PlayerState.Walk, IdleToWalk, true);
        walkToIdle = new Transition<PlayerState>(PlayerState.Walk, PlayerState.Idle, WalkToIdle, true);
        walkToRun = new Transition<PlayerState>(PlayerState.Walk, PlayerState.Run, WalkToRun, true);
        runToWalk = new Transition<PlayerState>(PlayerState.Run, PlayerState.Walk, RunToWalk, true);

        anyToRoll = new Transition<PlayerState>(PlayerState.Null, PlayerState.Roll, AnyToRoll, true);
        // Roll, DuckBack and Attack return to Idle through transitions with no predicate here, so
        // leaving those states does not depend on any check in this class.
        rollToIdle = new Transition<PlayerState>(PlayerState.Roll, PlayerState.Idle, null, false);

        anyToDuckBack = new Transition<PlayerState>(PlayerState.Null, PlayerState.DuckBack, AnyToDuckBack, true);
        duckBackToIdle = new Transition<PlayerState>(PlayerState.DuckBack, PlayerState.Idle, null, false);

        anyToAttack = new Transition<PlayerState>(PlayerState.Null, PlayerState.Attack, AnyToAttack, true);
        attackToIdle = new Transition<PlayerState>(PlayerState.Attack, PlayerState.Idle, null, false);

        anyToGetWeapon = new Transition<PlayerState>(PlayerState.Null, PlayerState.GetWeapon, AnyToGetWeapon, true);
        // Same source and target as anyToGetWeapon but with no predicate, so firing its trigger
        // enters GetWeapon without the flag checks in AnyToGetWeapon.
        anyToGetWeaponTrigger = new Transition<PlayerState>(PlayerState.Null, PlayerState.GetWeapon, null, false);
        getWeaponToIdle = new Transition<PlayerState>(PlayerState.GetWeapon, PlayerState.Idle, null, false);

        anyToEndWeapon = new Transition<PlayerState>(PlayerState.Null, PlayerState.EndWeapon, AnyToEndWeapon, true);
        endWeaponToIdle = new Transition<PlayerState>(PlayerState.EndWeapon, PlayerState.Idle, null, false);

        // 添加状态
        playerSM.AddState(PlayerState.Idle, idle);
        playerSM.AddState(PlayerState.Fall, fall);
        playerSM.AddState(PlayerState.Walk, walk);
        playerSM.AddState(PlayerState.Run, run);
        playerSM.AddState(PlayerState.Roll, roll);
        playerSM.AddState(PlayerState.DuckBack, duckBack);
        playerSM.AddState(PlayerState.Attack, attack);
        playerSM.AddState(PlayerState.GetWeapon, getWeapon);
        playerSM.AddState(PlayerState.EndWeapon, endWeapon);

        // 添加转换
        playerSM.AddTransitionFromAny(anyToFall);
        playerSM.AddTransition(fallToIdle);
        playerSM.AddTransition(idleToWalk);
        playerSM.AddTransition(walkToIdle);
        playerSM.AddTransition(walkToRun);
        playerSM.AddTransition(runToWalk);
        playerSM.AddTransitionFromAny(anyToRoll);
        playerSM.AddTransitionFromAny(anyToDuckBack);
        playerSM.AddTransition(rollToIdle);
        playerSM.AddTransition(duckBackToIdle);
        playerSM.AddTransitionFromAny(anyToAttack);
        playerSM.AddTransition(attackToIdle);
        playerSM.AddTransitionFromAny(anyToGetWeapon);
        // Trigger names here must match the strings passed to playerSM.Trigger at the end of this
        // class.
        playerSM.AddTriggerTransitionFromAny("anyToGetWeapon", anyToGetWeaponTrigger);
        playerSM.AddTriggerTransition("getWeaponToIdle", getWeaponToIdle);
        playerSM.AddTransitionFromAny(anyToEndWeapon);
        playerSM.AddTriggerTransition("endWeaponToIdle", endWeaponToIdle);

        // 初始化
        playerSM.Init();
    }

    // Update is called once per frame
    void Update()
    {
        // AnyToGetWeapon needs this flag, so the weapon state can only be entered by input while
        // the equip bar holds a weapon.
        if (DataMgr.GetInstance().playerItemData.playerEquipBar.weaponBar == null)
        {
            isEquipWeaponing = false;
        }
        else
        {
            isEquipWeaponing = true;
        }


        nowState = playerSM.ActiveState.name;
        // While grounded, downward speed is held at -2 so gravity does not keep adding to it. For
        // example, without this reset a second standing still would leave velocity.y near -9.81,
        // and walking off a ledge would start with that drop speed.
        if (phyCheck.isGrounded && velocity.y < -2f)
        {
            velocity.y = -2f;
        }
        // State logic runs before this frame's gravity move, so AnyToFall reads cc.velocity from
        // the previous frame's moves.
        playerSM.OnLogic();

        //下落
        velocity.y += gravity * Time.deltaTime;
        // This gravity move is separate from the root-motion move inside Move, so the controller
        // can be moved twice in one frame.
        cc.Move(velocity * Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.E))
        {
            // Pick-up needs both a nearby weapon reported through ChangeWeaponBaseVal and
            // ChangeInteractive having set canInteractive.
            if (canInteractive && weaponBase != null)
            {
                EventCenter.GetInstance().EventTrigger("PickUpWeapon", weaponBase);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.GetInstance().ShowPanel<EscPanel>(true);
        }
    }

    /// <summary>
    /// If this component sits on the same object as the Animator, Unity's rule is that defining
    /// OnAnimatorMove stops root motion from being applied automatically, leaving it to Move and
    /// RootMove.
    /// </summary>
    private void OnAnimatorMove()
    { 

    }

    /// <summary>
    /// Each listener added here is removed in OnDisable with the same name and type, so the event
    /// center holds no callbacks for a disabled player.
    /// </summary>
    private void OnEnable()
    {
        EventCenter.GetInstance().AddEventListener<bool>("ChangeInteractive", ChangeInteractive);
        EventCenter.GetInstance().AddEventListener<WeaponBase>("ChangeWeaponBaseVal", ChangeWeaponBaseVal);
        
        EventCenter.GetInstance().AddEventListener("TriggerAnyToGetWeapon", TriggerAnyToGetWeapon);
    }
    private void OnDisable()
    {
        EventCenter.GetInstance().RemoveEventListener<bool>("ChangeInteractive", ChangeInteractive);
        EventCenter.GetInstance().RemoveEventListener<WeaponBase>("ChangeWeaponBaseVal", ChangeWeaponBaseVal);
        EventCenter.GetInstance().RemoveEventListener("TriggerAnyToGetWeapon", TriggerAnyToGetWeapon);
    }

    /// <summary>
    /// Normalizing sets any nonzero input to length 1, so the 0.1 check only skips zero input,
    /// while SetSpeed still gets the raw length for partial stick input. Example: input (1, 0)
    /// gives atan2(1, 0) = 90 degrees; with camera yaw 30 the target angle is 120.
    /// </summary>
    public void Move(Vector2 move, float speed)
    {
        moveSpace = new Vector3(move.x, 0, move.y).normalized;
        anim.SetSpeed(move.magnitude);
        if (moveSpace.magnitude >= 0.1f)
        {
            targetAngle = Mathf.Atan2(moveSpace.x, moveSpace.z) * Mathf.Rad2Deg
                + mainCam.transform.eulerAngles.y;
            var smoothAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSmoothVelocity, turnSmoothTime);
            transform.rotation = Quaternion.Euler(0, smoothAngle, 0);
        }
        // Position comes from the animation delta, so the speed argument does not change distance.
        cc.Move(anim.GetDeltaMove());
    }

    /// <summary>
    /// 利用根运动来控制角色位移
    /// </summary>
    public void RootMove()
    {
        cc.Move(anim.GetDeltaMove());
    }

    public void ChangeInteractive(bool val)
    {
        canInteractive = val;
    }

    public void ChangeWeaponBaseVal(WeaponBase val)
    {
        weaponBase = val;
    }

    #region 转换判断

    /// <summary>
    /// Both conditions are needed: leaving the ground without falling at least 1 unit per second,
    /// such as a small step, does not enter Fall.
    /// </summary>
    public bool AnyToFall(Transition<PlayerState> val)
    {
        if (!phyCheck.isGrounded && cc.velocity.y <= -1)
        {
            return true;
        }
        return false ;
    }

    public bool FallToIdle(Transition<PlayerState> val)
    {
        if (phyCheck.isGrounded)
        {
            return true ;
        }
        return false ;
    }

    /// <summary>
    /// At exactly 0.1 neither IdleToWalk nor WalkToIdle is true, so the current state is kept.
    /// </summary>
    public bool IdleToWalk(Transition<PlayerState> val)
    {
        if (playerInput.moveInput.magnitude > 0.1f)
        {
            return true ;
        }
        return false ;
    }

    public bool WalkToIdle(Transition<PlayerState> val)
    {
        if (playerInput.moveInput.magnitude < 0.1f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Running depends on input length, not a separate key: past 0.5 walk becomes run, below 0.5 it
    /// returns, and at exactly 0.5 the state stays the same.
    /// </summary>
    public bool WalkToRun(Transition<PlayerState>val)
    {
        if (playerInput.moveInput.magnitude > 0.5f)
        {
            return true ;
        }
        return false ;
    }

    public bool RunToWalk(Transition<PlayerState>val)
    {
        if (playerInput.moveInput.magnitude < 0.5f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// When it returns true it also snaps rotation to the last targetAngle from Move, so the roll
    /// heads in that direction without smoothing.
    /// </summary>
    public bool AnyToRoll(Transition<PlayerState>val)
    {
        if (canRoll && playerInput.isRoll && playerInput.moveInput.magnitude > 0.1f)
        {
            transform.rotation = Quaternion.Euler(0, targetAngle, 0);
            return true ;
        }
        return false ;
    }

    /// <summary>
    /// Shares the roll input with AnyToRoll and is split by input length: below 0.1 gives DuckBack,
    /// above gives Roll, and exactly 0.1 gives neither.
    /// </summary>
    public bool AnyToDuckBack(Transition<PlayerState>val)
    {
        if (canDuckBack && playerInput.isRoll && playerInput.moveInput.magnitude < 0.1f)
        {
            return true ;
        }
        return false ;
    }

    public bool AnyToAttack(Transition<PlayerState>val)
    {
        if (canAttack && playerInput.isFire)
        {
            return true ;
        }
        return false ;
    }

    /// <summary>
    /// The same input starts GetWeapon while isGetWeaponing is false and EndWeapon while it is
    /// true, so one key switches between the two.
    /// </summary>
    public bool AnyToGetWeapon(Transition<PlayerState>val)
    {
        if (playerInput.isGetWeapon && canGetWeapon && !isGetWeaponing && isEquipWeaponing)
        {
            return true ;
        }
        return false ;
    }


    public bool AnyToEndWeapon(Transition<PlayerState> val)
    {
        if (playerInput.isGetWeapon && canEndWeapon && isGetWeaponing)
        {
            return true;
        }
        return false;
    }

    #endregion


    #region 状态机转换外部调用

    public void TriggerGetWeaponToIdle()
    {
        print("a");
        playerSM.Trigger("getWeaponToIdle");
    }

    public void TriggerEndWeaponToIdle()
    {
        playerSM.Trigger("endWeaponToIdle");
    }

    /// <summary>
    /// Called by the TriggerAnyToGetWeapon event; the trigger transition has no predicate, so flags
    /// are not checked.
    /// </summary>
    public void TriggerAnyToGetWeapon()
    {
        print("b");
        playerSM.Trigger("anyToGetWeapon");
    }

    #endregion

}
