/*
 * Drives the player animal on each physics step. It reads cross-platform axes and buttons, moves
 * the rigidbody along its facing, turns it, tilts it to terrain slope, and handles jumping,
 * eating, drinking, stamina-limited sprinting, attacks and a slow-motion power attack. In
 * FixedUpdate, GroundCheck sets the grounded flags, EatingProgress and DrinkingProgress fill one
 * shared unit counter, and PlayerMovement then feeds rotation, animation and Jump. The stamina
 * clock and the eat/drink clock both measure from startTime, and each resets it when it fires.
 * Timed resets and UI-triggered actions go through Invoke with method names as strings, so those
 * names must match the methods.
 */
using System;
using System.Collections;
using MyTools;
using static Quests;
using UnityEngine;
using CrossPlatForm;
using UnityEngine.UI;

namespace CTRL
{
    /// <summary>
    /// Uses CharactorAnimator, PlayAnimation and the speed, health and damage getters and setters
    /// inherited from Animal; health is kept there and mirrored to PlayerHealth.
    /// </summary>
    public class Controller : Animal
    {
        /// <summary>
        /// Shared flag holder: this class reads canEat, canDrink, isSwim and TargetEatObject from
        /// it, and both reads and writes isSprint, canAttack and TargetObject.
        /// </summary>
        private PlayerCollisionSystem _collisionSystem;
        /// <summary>
        /// x is turn input and y is forward/back input, both taken from the cross-platform axes.
        /// </summary>
        private Vector2 _Move;
        private SmoothFollow CameraSmoothFollow;
        /// <summary>
        /// One progress counter serves both eating and drinking; each action zeroes it and sets
        /// maxEatUnits to 2 when it starts.
        /// </summary>
        private float CurrentEatUnits;
        public float maxEatUnits;
        /// <summary>
        /// Seconds since startTime, compared with the stamina delay to decide when a stamina step
        /// is due.
        /// </summary>
        private float currentTime;
        private float delay;
        /// <summary>
        /// True while sprint is toggled on; smoothTransition reads it to widen the camera field of
        /// view.
        /// </summary>
        private bool down;
        private bool canDrink;
        private bool drinking;
        /// <summary>
        /// Seconds since startTime while eating or drinking, checked by EatTimeChange against a
        /// 0.01 s threshold.
        /// </summary>
        private float eatCurrentTime;
        private bool canEat;
        private bool eating;
        private float eatStartTime;
        public GameObject FootEffect;
        public GameObject WaterEffect;
        public float groundCheckDistance = 0.01f; // distance for checking if the controller is grounded ( 0.01f seems to work best for this )
        private bool isAttacking;
        [HideInInspector]
        public bool IsDeath;
        private bool isRoar;
        [HideInInspector]
        public bool isActive = true;
        public float JumpForce = 5f;
        private LevelManager levelManager;
        /// <summary>
        /// The enemy picked by the power attack; ConfirmPoundAttack and ResetPounceAttack read its
        /// position, so it must be set before either runs.
        /// </summary>
        private GameObject LockedObject;
        private CapsuleCollider m_Capsule;                 // the capsule is the collider for the character
        private Vector3 m_GroundContactNormal;
        private bool m_IsGrounded = true;                  // whether the character is grounded or not
        private bool m_Jump;
        private bool m_Jumping;
        /// <summary>
        /// Grounded state from the previous Jump call; a step that is grounded now but was not
        /// grounded before counts as a landing and triggers PounceAttack.
        /// </summary>
        private bool m_PreviouslyGrounded = true;
        [HideInInspector]
        public PlayerHealthSystem PlayerHealth;
        private Vector3 PlayerPosition;
        private Rigidbody PlayerRigidbody;
        [HideInInspector]
        public PlayerStatsSystem PlayerStats;
        public GameObject SpeedEffect;
        /// <summary>
        /// True while the sprint stamina drain clock is running; it is only restarted when it was
        /// not already running.
        /// </summary>
        private bool staminaRecord;
        private float startTime;
        /// <summary>
        /// Walk speed saved after Start adds the speed bonus, so ending a sprint restores the
        /// boosted walk speed.
        /// </summary>
        private float StoreRunSpeed;
        public float WalkSpeed = 3f;
        public float SprintSpeed = 3f;
        private CapsuleCollider collider;
        public ParticleSystem levelUp;
        /// <summary>
        /// Scratch fields reused on every scan and raycast, so no results are kept between calls.
        /// </summary>
        private Collider[] colliders;
        private RaycastHit hit;
        private Ray ray;
        private Quaternion slopeRotation;

        /// <summary>
        /// Caches components. A scene without a "LevelManager"-tagged object, or without a main
        /// camera carrying SmoothFollow, makes these lookups throw here.
        /// </summary>
        private void Awake()
        {
            _collisionSystem = GetComponent<PlayerCollisionSystem>();
            PlayerStats = GetComponent<PlayerStatsSystem>();
            levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
            CharactorAnimator = GetComponent<Animator>();
            m_Capsule = GetComponents<CapsuleCollider>()[0];
            PlayerRigidbody = GetComponent<Rigidbody>();
            CameraSmoothFollow = Camera.main.GetComponent<SmoothFollow>();
            collider = GetComponent<CapsuleCollider>();
        }

        /// <summary>
        /// Pushes the UserPrefs-derived speed, health and damage into Animal and adds the speed
        /// bonus to both speeds. For example, WalkSpeed 3 plus a bonus of 2 gives 5, and that 5 is
        /// what StoreRunSpeed keeps.
        /// </summary>
        private void Start()
        {
            SetSpeed(UserPrefs.CalSpeed());
            SetHealth(UserPrefs.CalHealth());
            SetDamageAmount(UserPrefs.CalDamage());
            WalkSpeed += GetSpeed();
            SprintSpeed += GetSpeed();
            PlayerPosition = transform.position;
            StoreRunSpeed = WalkSpeed;
            delay = Constants.Instance().staminaDelay;
            // The health display is connected only after this 0.1 s delay, so anything that
            // touches PlayerHealth earlier finds it null.
            Invoke("setHelathForAll", 0.1f);
        }

        private void FixedUpdate()
        {
            if (isActive)
            {
                // Ground is checked before movement so that Jump, called at the end of
                // PlayerMovement, sees this step's grounded state.
                GroundCheck();
                EatingProgress();
                DrinkingProgress();
                // While eating, drinking or attacking, stamina does not drain and x is not
                // re-read, so the last turn input keeps being applied.
                if (!drinking && !eating && !isAttacking)
                {
                    // Stamina drains only while the sprint clock runs and the animal moves
                    // forward; an empty bar ends the sprint.
                    if (staminaRecord && _Move.y > 0.0f)
                        DescreasePlayerStamina();
                    if (PlayerStats.GetCurStamina() <= 0.0f)
                        ResetSprint();
                    _Move.x = CrossPlatformInputManager.GetAxis("Horizontal");
                }
                _Move.y = CrossPlatformInputManager.GetAxis("Vertical");
                if (!IsDeath)
                    PlayerMovement(_Move);
                smoothTransition();
                // Stamina regenerates whenever the animal stands still or is not sprinting, so a
                // sprint held in place both drains nothing and refills.
                if (_Move.y == 0.0f || !_collisionSystem.isSprint)
                    IncreasePlayerStamina();
                if (_Move.y == 0.0f)
                {
                    if (_collisionSystem.isSprint)
                        SpeedEffect.SetActive(false);
                }
                else if (_collisionSystem.isSprint)
                    SpeedEffect.SetActive(true);
            }
        }

        /// <summary>
        /// Restarts nothing by itself: TimeChange returns a drain step only once more than delay
        /// seconds have passed, then restarts the clock. For example, with a 1 s delay, 3.5 s of
        /// sprinting applies three steps.
        /// </summary>
        public void DescreasePlayerStamina()
        {
            currentTime = Time.time - startTime;
            if (PlayerStats.GetCurStamina() > 0.0f)
                PlayerStats.DescreaseInStamina(TimeChange(delay));
        }

        /// <summary>
        /// Uses the same clock as the drain. The step is added only while current stamina is below
        /// the UserPrefs maximum; this code does not clamp the result.
        /// </summary>
        public void IncreasePlayerStamina()
        {
            currentTime = Time.time - startTime;
            if (PlayerStats.GetCurStamina() < UserPrefs.CalStamina())
                PlayerStats.IncreaseInStamina(TimeChangeIncrease(delay));
        }

        /// <summary>
        /// Returns the configured drain amount and restarts the clock once the elapsed time exceeds
        /// _delay; otherwise it returns 0 and leaves the clock running.
        /// </summary>
        public int TimeChange(float _delay)
        {
            if (currentTime > _delay)
            {
                currentTime = 0.0f;
                startTime = Time.time;
                return Constants.Instance().staminaDescreaseBy;
            }
            return 0;
        }

        /// <summary>
        /// Same timing rule as TimeChange but returns the configured regeneration amount; both
        /// share currentTime and startTime.
        /// </summary>
        public int TimeChangeIncrease(float _delay)
        {
            if (currentTime > _delay)
            {
                currentTime = 0.0f;
                startTime = Time.time;
                return Constants.Instance().staminaIncreaseBy;
            }
            return 0;
        }

        /// <summary>
        /// Eating starts only on the press frame, when the collision system allows it and has a
        /// target, and never restarts while already eating. Releasing the button at any point
        /// cancels it and clears the slider.
        /// </summary>
        private void EatingProgress()
        {
            if (CrossPlatformInputManager.GetButtonDown("Eat") && _collisionSystem.canEat && _collisionSystem.TargetEatObject != null && !eating)
            {
                eating = true;
                PlayAnimation("Eat");
                SoundManager.Instance().playAnimalSound("Eat");
                CurrentEatUnits = 0.0f;
                maxEatUnits = 2f;
                eatStartTime = Time.time;
            }
            if (CrossPlatformInputManager.GetButtonUp("Eat"))
            {
                CurrentEatUnits = 0.0f;
                UIReferenceManager.Instance().GetButtonReferance("Eat").GetComponent<Slider>().value = 0.0f;
                eating = false;
            }
            if (eating)
            {
                // The elapsed time is measured from startTime, and EatTimeChange resets startTime,
                // which also restarts the stamina clock.
                eatCurrentTime = Time.time - startTime;
                IncreaseInEatProgress(EatTimeChange(0.01f));
            }
        }

        /// <summary>
        /// Adds a step, mirrors progress on the Eat button slider as a 0-1 ratio, and on reaching
        /// the maximum clamps the counter, consumes the target through EatObject, clears the slider
        /// and applies the rewards.
        /// </summary>
        private void IncreaseInEatProgress(float value)
        {
            if (CurrentEatUnits < maxEatUnits)
            {
                CurrentEatUnits += value;
                UIReferenceManager.Instance().GetButtonReferance("Eat").GetComponent<Slider>().value = CurrentEatUnits / maxEatUnits;
                if (CurrentEatUnits >= maxEatUnits)
                {
                    CurrentEatUnits = maxEatUnits;
                    eating = false;
                    _collisionSystem.TargetEatObject.GetComponent<Charactor>().EatObject();
                    UIReferenceManager.Instance().GetButtonReferance("Eat").GetComponent<Slider>().value = 0.0f;
                    // ResetEating reads TargetEatObject again for its meat value, so the reference
                    // must still be set after EatObject.
                    ResetEating();
                }
            }
        }

        /// <summary>
        /// Returns 0.03 units once more than 0.01 s has passed since startTime, then restarts the
        /// clock. At the default 0.02 s physics step, nearly every step passes, so 2 units take
        /// about 67 steps, roughly 1.3 s.
        /// </summary>
        public float EatTimeChange(float _delay)
        {
            if (eatCurrentTime > _delay)
            {
                eatCurrentTime = 0.0f;
                startTime = Time.time;
                return 0.03f;
            }
            return 0.0f;
        }

        /// <summary>
        /// Grants the configured hunger and XP and adds the target's meat to the UserPrefs total.
        /// </summary>
        private void ResetEating()
        {
            PlayerStats.IncreaseInHunger(Constants.Instance().HungerByEat);
            levelManager.IncreaseInXp(Constants.Instance().XpByEat);
            UserPrefs.total_meat_num += _collisionSystem.TargetEatObject.GetComponent<Charactor>().GetMeat();
            eating = false;
        }

        /// <summary>
        /// Mirrors EatingProgress but needs only canDrink, with no target. It reuses the Eat
        /// animation and the shared counter and clock.
        /// </summary>
        private void DrinkingProgress()
        {
            if (CrossPlatformInputManager.GetButtonDown("Drink") && _collisionSystem.canDrink && !drinking)
            {
                drinking = true;
                PlayAnimation("Eat");
                CurrentEatUnits = 0.0f;
                maxEatUnits = 2f;
                eatStartTime = Time.time;
                SoundManager.Instance().playAnimalSound("Drink");
            }
            if (CrossPlatformInputManager.GetButtonUp("Drink"))
            {
                CurrentEatUnits = 0.0f;
                UIReferenceManager.Instance().GetButtonReferance("Drink").GetComponent<Slider>().value = 0.0f;
                drinking = false;
            }
            if (drinking)
            {
                eatCurrentTime = Time.time - startTime;
                IncreaseInDrinkProgress(EatTimeChange(0.01f));
            }
        }

        /// <summary>
        /// Same fill rule as eating, shown on the Drink button slider. On completion it rewards
        /// thirst and XP without touching any target.
        /// </summary>
        private void IncreaseInDrinkProgress(float value)
        {
            if (CurrentEatUnits < maxEatUnits)
            {
                CurrentEatUnits += value;
                UIReferenceManager.Instance().GetButtonReferance("Drink").GetComponent<Slider>().value = CurrentEatUnits / maxEatUnits;
                if (CurrentEatUnits >= maxEatUnits)
                {
                    CurrentEatUnits = maxEatUnits;
                    drinking = false;
                    UIReferenceManager.Instance().GetButtonReferance("Drink").GetComponent<Slider>().value = 0.0f;
                    ResetDrinking();
                }
            }
        }

        private void ResetDrinking()
        {
            // XP is judged on thirst before this drink is added. For example, with maxThirst 100,
            // thirst 40 earns full XpByDrink while thirst 60 earns half.
            if (PlayerStats.curThirst < PlayerStats.maxThirst / 2f)
                levelManager.IncreaseInXp(Constants.Instance().XpByDrink);
            else
                levelManager.IncreaseInXp(Constants.Instance().XpByDrink / 2);
            PlayerStats.IncreaseInThirst(Constants.Instance().ThirstByDrink);
            QuestManager.Instance().QuestCheck(QuestType.Task, "Drink", 1);
            drinking = false;
        }

        /// <summary>
        /// Damage lands only when isAttacking is already set and the target is alive. ResetAttack
        /// is scheduled 1 s later whenever a target exists, even if no damage was dealt.
        /// </summary>
        public void Attack(float damageAmount)
        {
            if (_collisionSystem.TargetObject != null)
            {
                if (isAttacking && !_collisionSystem.TargetObject.GetComponent<Charactor>().IsDeath)
                    _collisionSystem.TargetObject.GetComponent<Charactor>().gethit(damageAmount);
                Invoke("ResetAttack", 1f);
            }
        }

        /// <summary>
        /// Rescans for a target first. Forward input above 0.8 picks the moving attack animations;
        /// otherwise the standing ones are used.
        /// </summary>
        public void AttackButtonPress()
        {
            CharactorAnimator.SetFloat("Walk", 0.1f);
            SoundManager.Instance().playAnimalSound("Attack");
            CreateSphareColliderOnAttack();
            if (_collisionSystem.TargetObject != null)
            {
                isAttacking = true;
                Attack(UserPrefs.CalDamage());
                if (_Move.y > 0.8f)
                {
                    // Random.Range with integers excludes the upper bound, so Range(0, 2) yields 0
                    // or 1 and Range(0, 3) yields 0 to 2. JumpAttack is only possible when no
                    // target was found.
                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case 0:
                            PlayAnimation("Attack");
                            break;
                        case 1:
                            PlayAnimation("Attack Left");
                            break;
                    }
                }
                else
                {
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            PlayAnimation("AttackRightStill");
                            break;
                        case 1:
                            PlayAnimation("AttackLeftStill");
                            break;
                        case 2:
                            PlayAnimation("PounceAttack");
                            break;
                    }
                }
            }
            else if (_Move.y > 0.8f)
            {
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        PlayAnimation("Attack");
                        break;
                    case 1:
                        PlayAnimation("Attack Left");
                        break;
                    case 2:
                        PlayAnimation("JumpAttack");
                        break;
                }
            }
            else
            {
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        PlayAnimation("AttackRightStill");
                        break;
                    case 1:
                        PlayAnimation("AttackLeftStill");
                        break;
                    case 2:
                        PlayAnimation("PounceAttack");
                        break;
                }
            }
            SpeedEffect.SetActive(false);
        }

        /// <summary>
        /// Clears the target, then keeps Enemy-tagged colliders within 8 units and less than 90
        /// degrees from the facing. Each later match overwrites the earlier one, so the last match
        /// in OverlapSphere's order wins rather than the nearest.
        /// </summary>
        private void CreateSphareColliderOnAttack()
        {
            _collisionSystem.TargetObject = null;
            colliders = Physics.OverlapSphere(transform.position, 8f);
            foreach (Collider collider in colliders)
            {
                if (collider.gameObject.CompareTag("Enemy"))
                {
                    if (Vector3.Angle(transform.forward, (collider.transform.position - transform.position).normalized) < 90.0)
                    {
                        _collisionSystem.canAttack = true;
                        _collisionSystem.TargetObject = collider.gameObject;
                    }
                }
            }
        }

        private void ResetAttack()
        {
            isAttacking = false;
        }

        /// <summary>
        /// Uses substring tests rather than equality, so a single source string containing several
        /// keywords runs every matching branch.
        /// </summary>
        public void UIButtonPress(string source)
        {
            if (source.Contains("JumpAttack"))
            {
                SoundManager.Instance().playAnimalSound("Attack");
                PlayAnimation("JumpAttack");
                // The request is taken by Jump during the next PlayerMovement and cleared there
                // whether or not the animal was grounded.
                if (!m_Jump)
                    m_Jump = true;
            }
            if (source.Contains("PowerAttack"))
            {
                GameObject hud = GameObject.FindWithTag("InGameHud");
                // Acts on the first Enemy-tagged collider within 12 units, with no facing check,
                // then stops the loop.
                foreach (Collider collider in Physics.OverlapSphere(transform.position, 12f))
                {
                    if (collider.gameObject.CompareTag("Enemy"))
                    {
                        // A charge is spent when one is available. At zero the count is saved
                        // again and GameManager updates the special attack buttons, and the power
                        // attack still proceeds.
                        if (UserPrefs.PowerAttack > 0)
                        {
                            --UserPrefs.PowerAttack;
                            MyTools.Singleton<SaveManager>.Instance().SetInt("PowerAttack", UserPrefs.PowerAttack);
                        }
                        if (UserPrefs.PowerAttack == 0)
                        {
                            MyTools.Singleton<SaveManager>.Instance().SetInt("PowerAttack", UserPrefs.PowerAttack);
                            GameManager.Instance().SpecialAttackButtons();
                        }
                        placePointonBody(hud, collider.gameObject, "p1");
                        _Move.y = 0.0f;
                        // The camera is moved to the enemy at a 120 degree orbit while movement is
                        // zeroed and the controls HUD is hidden; ResetPounceAttack restores all of
                        // this.
                        Camera.main.GetComponent<SmoothFollow>().target = collider.transform;
                        Camera.main.GetComponent<SmoothFollow>().RotationY = 120f;
                        _Move = new Vector2();
                        PlayerMovement(new Vector2());
                        UIReferenceManager.Instance().HideSpecificHud("Controlls");
                        Invoke("SpecialPounceAttackForPowerAttack", 0.1f);
                        PlayAnimation("JumpAttack");
                        break;
                    }
                }
            }
            if (source.Contains("Roar"))
            {
                SoundManager.Instance().playAnimalSound("Roar");
                PlayAnimation("Roar");
                isRoar = true;
                Invoke("ResetRoar", 3f);
            }
            if (source.Contains("Sprint"))
            {
                if (!_collisionSystem.isSprint && PlayerStats.GetCurStamina() > 0.0)
                {
                    if (!staminaRecord)
                    {
                        startTime = Time.time;
                        staminaRecord = true;
                    }
                    down = true;
                    WalkSpeed = SprintSpeed;
                    SpeedEffect.SetActive(true);
                    UIReferenceManager.Instance().ChangeSprintSprite(true);
                }
                if (_collisionSystem.isSprint)
                {
                    staminaRecord = false;
                    startTime = Time.time;
                    WalkSpeed = StoreRunSpeed;
                    down = false;
                    SpeedEffect.SetActive(false);
                    UIReferenceManager.Instance().ChangeSprintSprite(false);
                }
                _collisionSystem.isSprint = !_collisionSystem.isSprint;
            }
        }

        /// <summary>
        /// Run by Jump when the animal lands. It deals double damage, so CalDamage 10 becomes 20 on
        /// a target found by the new scan.
        /// </summary>
        private void PounceAttack()
        {
            CreateSphareColliderOnAttack();
            if (_collisionSystem.TargetObject != null)
            {
                isAttacking = true;
                Attack(UserPrefs.CalDamage() * 2);
            }
        }

        /// <summary>
        /// Drops time to 1% speed. Invoke delays run on scaled time, so the 0.1 s auto-cancel takes
        /// about 10 real seconds unless ConfirmPoundAttack comes first.
        /// </summary>
        private void SpecialPounceAttackForPowerAttack()
        {
            Time.timeScale = 0.01f;
            isAttacking = true;
            Invoke("CanclePoundAttack", 0.1f);
        }

        /// <summary>
        /// Creates the target marker under the in-game HUD, points it at the enemy with the given
        /// placement key, and locks that enemy for the confirm and reset steps.
        /// </summary>
        private void placePointonBody(GameObject hud, GameObject enemy, string value)
        {
            GameObject mark = UIReferenceManager.Instance().Instantiate("UIPrefabs/PowerAttackTarget");
            mark.transform.SetParent(hud.transform);
            mark.transform.localScale = Vector3.one;
            mark.GetComponent<PowerAttackTarget>().inSidePlacement = value;
            mark.GetComponent<PowerAttackTarget>().Target = enemy;
            LockedObject = enemy;
        }

        /// <summary>
        /// Public, so it may be called directly before the timer fires; the pending invoke is
        /// cancelled to stop it from running twice. The spent charge is refunded and saved.
        /// </summary>
        public void CanclePoundAttack()
        {
            if (IsInvoking("CanclePoundAttack"))
                CancelInvoke("CanclePoundAttack");
            if (!UserPrefs.isPowerAttackFinished)
                OtherTutorials.instance.OnNext();
            ++UserPrefs.PowerAttack;
            MyTools.Singleton<SaveManager>.Instance().SetInt("PowerAttack", UserPrefs.PowerAttack);
            ResetPounceAttack();
        }

        /// <summary>
        /// Cancels the automatic cancel, shows the claw splash for 1.5 s, pulls the player to
        /// within 6 units of the enemy, records the quest task, then resets. For example, a 10 unit
        /// gap moves the player 4 units closer.
        /// </summary>
        public void ConfirmPoundAttack()
        {
            if (IsInvoking("CanclePoundAttack"))
                CancelInvoke("CanclePoundAttack");
            UIReferenceManager.Instance().ShowButton("ClawSplash");
            Invoke("DisableClaw", 1.5f);
            Vector3 toTarget = LockedObject.transform.position - transform.position;
            if (toTarget.magnitude > 6.0)
                transform.position += toTarget.normalized * (toTarget.magnitude - 6f);
            QuestManager.Instance().QuestCheck(QuestType.Task, "PowerAttack", 1);
            ResetPounceAttack();
        }

        /// <summary>
        /// Restores the HUD, the camera follow target, distance and angle, normal time scale and
        /// the attack flag. The player is placed at the locked enemy's position before the lock is
        /// cleared, so LockedObject must be set on entry.
        /// </summary>
        public void ResetPounceAttack()
        {
            SoundManager.Instance().playAnimalSound("Roar");
            UIReferenceManager.Instance().ShowHud();
            Camera.main.GetComponent<SmoothFollow>().target = gameObject.transform.FindChild("FollowTarget").transform;
            Camera.main.GetComponent<SmoothFollow>().distance = 15f;
            Camera.main.GetComponent<SmoothFollow>().RotationY = 0.0f;
            transform.position = LockedObject.transform.position;
            LockedObject = null;
            Time.timeScale = 1f;
            isAttacking = false;
            HideTargetButton();
            PlayerMovement(new Vector2());
        }

        private void DisableClaw()
        {
            UIReferenceManager.Instance().HideButton("ClawSplash");
        }

        private void HideTargetButton()
        {
            // Markers are only deactivated while the power attack tutorial is unfinished, and
            // destroyed after 1 s once it is finished.
            GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("Target");
            if (gameObjectsWithTag.Length <= 0)
                return;
            foreach (var t in gameObjectsWithTag)
            {
                if (!UserPrefs.isPowerAttackFinished)
                    t.SetActive(false);
                else
                    Destroy(t, 1f);
            }
        }

        /// <summary>
        /// Drag 2 on the ground damps sliding and drops to 0 for a jump. Zeroing vertical velocity
        /// before the impulse gives each jump the same height. An idle, slow, grounded body is put
        /// to sleep.
        /// </summary>
        private void Jump(Vector2 input)
        {
            if (m_IsGrounded)
            {
                PlayerRigidbody.drag = 2f;
                if (m_Jump)
                {
                    PlayerRigidbody.drag = 0.0f;
                    PlayerRigidbody.velocity = new Vector3(PlayerRigidbody.velocity.x, 0.0f, PlayerRigidbody.velocity.z);
                    PlayerRigidbody.AddForce(new Vector3(0.0f, JumpForce, 0.0f), ForceMode.Impulse);
                    m_Jumping = true;
                    m_IsGrounded = false;
                }
                if (!m_PreviouslyGrounded)
                    PounceAttack();
                if (!m_Jumping && Mathf.Abs(input.x) < float.Epsilon && Mathf.Abs(input.y) < float.Epsilon && PlayerRigidbody.velocity.magnitude < 1.0)
                    PlayerRigidbody.Sleep();
                m_PreviouslyGrounded = true;
            }
            else
                m_PreviouslyGrounded = false;
            m_Jump = false;
        }

        /// <summary>
        /// Moves along world +z, not the facing. Lerp with factor 3*dt covers 40*3*dt per call; for
        /// example, dt 0.02 gives 2.4 units.
        /// </summary>
        private void JumpForword()
        {
            Vector3 target = transform.position;
            target.z += 40f;
            transform.position = Vector3.Lerp(transform.position, target, 3f * Time.deltaTime);
        }

        /// <summary>
        /// Outside a sprint the Walk parameter is capped at 0.5. For example, input 0.9 gives 0.5
        /// when walking and 0.9 when sprinting.
        /// </summary>
        public void PlayAnimationWalk(float value)
        {
            if (_collisionSystem.isSprint)
                CharactorAnimator.SetFloat("Walk", value);
            else if (!_collisionSystem.isSprint)
            {
                if (value > 0.5)
                    CharactorAnimator.SetFloat("Walk", 0.5f);
                else
                    CharactorAnimator.SetFloat("Walk", value);
            }
            ShowRunEffect(value);
            PlayWaterEffect(value);
        }

        /// <summary>
        /// Moves by WalkSpeed*dt scaled by forward input. Input below 0.5 and on-land input use the
        /// input as is, swimming at 0.5 or more divides it by 1.3, and zero or negative input moves
        /// backwards at a quarter. For example, WalkSpeed 5, dt 0.02 and input 1 move 0.1 units on
        /// land, about 0.077 in water, and 0.025 backwards at -1.
        /// </summary>
        private void PlayerMovement(Vector2 Direction)
        {
            PlayerPosition = transform.position;
            PlayerPosition.y -= 10f;
            if (Direction.y > 0.0f)
            {
                if (_collisionSystem.isSwim)
                    SoundManager.Instance().playAnimalSound("Water");
                else
                    SoundManager.Instance().playAnimalSound("Run");
                ResetCameraRotationOnMove();
            }
            // Touch camera control is enabled only while both axes are under 0.1, so the player
            // can orbit the camera only when nearly idle.
            if (Mathf.Abs(Direction.x) < 0.1f && Mathf.Abs(Direction.y) < 0.1f)
            {
                Camera.main.GetComponent<TouchCamera>().enabled = true;
                SoundManager.Instance().playAnimalSound("Stop");
            }
            else
                Camera.main.GetComponent<TouchCamera>().enabled = false;
            if (Direction.y > 0.0 && Direction.y < 0.5)
                PlayerRigidbody.MovePosition(transform.position + transform.forward * (Time.deltaTime * WalkSpeed) * Mathf.Abs(Direction.y));
            else if (Direction.y >= 0.5 && !_collisionSystem.isSwim)
                PlayerRigidbody.MovePosition(transform.position + transform.forward * (Time.deltaTime * WalkSpeed) * Mathf.Abs(Direction.y * 1f));
            else if (Direction.y >= 0.5 || Direction.y >= 0.5 && _collisionSystem.isSwim)
                PlayerRigidbody.MovePosition(transform.position + transform.forward * (Time.deltaTime * WalkSpeed) * Mathf.Abs(Direction.y / 1.3f));
            else
                PlayerRigidbody.MovePosition(transform.position + -transform.forward * (Time.deltaTime * WalkSpeed) * Mathf.Abs(Direction.y / 4f));
            PlayerRotation(Direction.x);
            PlayAnimationWalk(Direction.y);
            Jump(Direction);
        }

        /// <summary>
        /// Yaws 70 degrees per second at full input. It then casts down from the capsule centre for
        /// its full height against the Terrain layer. A Terrain-tagged hit eases the body toward
        /// the slope normal while keeping the current roll; any other hit flattens pitch and roll;
        /// no hit leaves the tilt unchanged.
        /// </summary>
        private void PlayerRotation(float value)
        {
            transform.Rotate(0.0f, 70f * Time.deltaTime * value, 0.0f);
            ray = new Ray(collider.bounds.center, Vector3.down);
            if (!Physics.Raycast(ray, out hit, collider.bounds.extents.y * 2f, 1 << LayerMask.NameToLayer("Terrain")))
                return;
            if (hit.transform.tag.Equals("Terrain"))
            {
                slopeRotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
                slopeRotation.eulerAngles = new Vector3(slopeRotation.eulerAngles.x, slopeRotation.eulerAngles.y, transform.eulerAngles.z);
                transform.rotation = Quaternion.Lerp(transform.rotation, slopeRotation, Time.deltaTime * 3f);
            }
            else
                transform.localEulerAngles = new Vector3(0.0f, transform.localEulerAngles.y, 0.0f);
        }

        private void PlayWaterEffect(float value)
        {
            if (WaterEffect == null)
                return;
            // canDrink serves as the near-water test here, so ripples show only when moving
            // forward where drinking is possible.
            if (value > 0.0 && _collisionSystem.canDrink)
                WaterEffect.SetActive(true);
            else
                WaterEffect.SetActive(false);
        }

        /// <summary>
        /// Aligns both the effect and its first child's particle start rotation with the body's yaw
        /// in radians; both objects need a ParticleSystem.
        /// </summary>
        private void ShowRunEffect(float value)
        {
            if (FootEffect == null)
                return;
            if (value > 0.0)
            {
                FootEffect.SetActive(true);
                FootEffect.GetComponent<ParticleSystem>().startRotation = transform.eulerAngles.y * Mathf.Deg2Rad;
                FootEffect.transform.GetChild(0).GetComponent<ParticleSystem>().startRotation = transform.eulerAngles.y * Mathf.Deg2Rad;
            }
            else
                FootEffect.SetActive(false);
        }

        private void ResetCameraRotationOnMove()
        {
            // Eases the camera's orbit angle back toward 0 at 25 degrees per second while moving
            // forward, and snaps it to 0 within a degree.
            if (CameraSmoothFollow.RotationY >= 1.0)
                CameraSmoothFollow.RotationY -= 25f * Time.deltaTime;
            else if (CameraSmoothFollow.RotationY <= -1.0)
                CameraSmoothFollow.RotationY += 25f * Time.deltaTime;
            else
                CameraSmoothFollow.RotationY = 0.0f;
        }

        /// <summary>
        /// Brings the player back at full UserPrefs health, hunger and thirst and plays the revive
        /// animation.
        /// </summary>
        public void AliveAfterWatchVideo()
        {
            IsDeath = false;
            SetHealth(UserPrefs.CalHealth());
            PlayerHealth.SetHealth(GetHealth(), UserPrefs.CalHealth());
            PlayerStats.SetFullHunger();
            PlayerStats.SetFullThirst();
            PlayAnimation("Revive");
        }

        /// <summary>
        /// Health at or below zero calls Dead; the blood splash is hidden 0.5 s after each hit.
        /// </summary>
        public void gethit(float amount)
        {
            UIReferenceManager.Instance().ShowButton("BloodSplash");
            SetHealth(GetHealth() - amount);
            PlayerHealth.SetHealth(GetHealth(), UserPrefs.CalHealth());
            Invoke("ResetHit", 0.5f);
            if (GetHealth() > 0.0)
                return;
            Dead();
        }

        /// <summary>
        /// Clearing the tag stops lookups by the player's tag from finding this object.
        /// </summary>
        public void Dead()
        {
            IsDeath = true;
            SoundManager.Instance().playAnimalSound("Roar");
            PlayAnimation("Death");
            gameObject.tag = "Untagged";
            GameManager.Instance().PlayerDead();
        }

        public GameObject GetRandomPoint()
        {
            // Range(0, 3) yields only 0 to 2, so the default branch is not reached. The PointA to
            // PointC children must exist.
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    return transform.FindChild("PointA").gameObject;
                case 1:
                    return transform.FindChild("PointB").gameObject;
                case 2:
                    return transform.FindChild("PointC").gameObject;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Strips the first and last character and splits on commas. For example, "(1.5, 2, 3)"
        /// gives 1.5, 2, 3. float.Parse uses the current culture's number format and throws if
        /// there are fewer than three parts.
        /// </summary>
        public Vector3 getVector3(string rString)
        {
            string[] strArray = rString.Substring(1, rString.Length - 2).Split(',');
            float x = float.Parse(strArray[0]);
            float y = float.Parse(strArray[1]);
            return new Vector3(x, y, float.Parse(strArray[2]));
        }

        private void GroundCheck()
        {
            StickToGroundHelper();
        }

        private void ResetHit()
        {
            UIReferenceManager.Instance().HideButton("BloodSplash");
        }

        private void ResetRoar()
        {
            isRoar = false;
        }

        /// <summary>
        /// Called when stamina reaches zero; it ends the sprint the same way a second Sprint press
        /// does.
        /// </summary>
        public void ResetSprint()
        {
            _collisionSystem.isSprint = false;
            staminaRecord = false;
            WalkSpeed = StoreRunSpeed;
            down = false;
            SpeedEffect.SetActive(false);
            UIReferenceManager.Instance().ChangeSprintSprite(false);
        }
        
        /// <summary>
        /// Replaces any open PopUp-tagged object with the revive UI.
        /// </summary>
        private void ReviveDelay()
        {
            if (GameObject.FindWithTag("PopUp") != null)
                Destroy(GameObject.FindWithTag("PopUp"));
            UIReferenceManager.Instance().Instantiate("UI/Revive");
        }

        private void setHelathForAll()
        {
            PlayerHealth = PlayerStats._healthstats;
            PlayerHealth.SetHealth(GetHealth(), UserPrefs.CalHealth());
        }

        /// <summary>
        /// While sprinting, the field of view widens by 20 per second until it passes 80; otherwise
        /// it narrows at the same rate until it reaches 70 or less. At dt 0.02 each step changes it
        /// by 0.4.
        /// </summary>
        private void smoothTransition()
        {
            if (down && Camera.main.fieldOfView <= 80.0)
                Camera.main.fieldOfView += Time.deltaTime * 20f;
            if (down || !(Camera.main.fieldOfView > 70.0))
                return;
            Camera.main.fieldOfView -= Time.deltaTime * 20f;
        }

        /// <summary>
        /// Like the power attack slow motion, but the 0.05 s delay runs on scaled time, about 5
        /// real seconds at 1% speed.
        /// </summary>
        private void SpecialPounceAttack()
        {
            Time.timeScale = 0.01f;
            isAttacking = true;
            Invoke("ResetSpecialAttack", 0.05f);
        }

        /// <summary>
        /// Casts from 1 unit above the pivot to groundCheckDistance below it on the Terrain layer.
        /// A hit forces vertical velocity to -5 to hold the body on the ground and ends the jumping
        /// state.
        /// </summary>
        private void StickToGroundHelper()
        {
            RaycastHit hitInfo;
            if (Physics.Linecast(transform.position + Vector3.up, transform.position - Vector3.up * groundCheckDistance, out hitInfo, 1 << LayerMask.NameToLayer("Terrain")))
            {
                PlayerRigidbody.velocity = new Vector3(PlayerRigidbody.velocity.x, -5f, PlayerRigidbody.velocity.z);
                m_IsGrounded = true;
                m_Jumping = false;
            }
            else
                m_IsGrounded = false;
        }

        /// <summary>
        /// An effect that is already visible is replayed from the start instead of merely staying
        /// on; hiding is scheduled for its duration plus 0.1 s.
        /// </summary>
        public void ShowLevelUp()
        {
            if (levelUp.gameObject.activeInHierarchy)
                StartCoroutine(RestartLevelUp());
            else
                levelUp.gameObject.SetActive(true);
            Invoke("HideLevelUp", levelUp.duration + 0.1f);
        }

        /// <summary>
        /// Stopping and waiting one frame before Simulate(0) and Play restarts the effect from the
        /// start instead of leaving it partly played. Hiding is then scheduled again for the full
        /// duration.
        /// </summary>
        private IEnumerator RestartLevelUp()
        {
            // The hide scheduled by the previous play is cancelled so it cannot switch the effect
            // off partway through the replay.
            if (IsInvoking("HideLevelUp"))
                CancelInvoke("HideLevelUp");
            levelUp.Stop();
            yield return null;
            levelUp.Simulate(0f);
            levelUp.Play();
            Invoke("HideLevelUp", levelUp.duration + 0.1f);
        }

        private void HideLevelUp()
        {
            levelUp.gameObject.SetActive(false);
        }
    }
}
