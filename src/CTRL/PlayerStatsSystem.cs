/*
 * Runs the player's hunger, thirst and stamina. Start sets each maximum from UserPrefs, fills the
 * current values to those maximums and arms the hunger and thirst timers. While isActivePlayer is
 * set, FixedUpdate drains hunger and thirst on their timers. While the player is alive, it also
 * sets PlayerHealthSystem's drain flags for whichever stat is empty. It then mirrors all three
 * values into the health system, which forwards them to the status bars. Stamina changes only
 * through the public increase and decrease methods, and all three values are clamped to the range
 * 0 to max.
 */
using MyTools;
using UnityEngine;

namespace CTRL
{
    public class PlayerStatsSystem : MonoBehaviour
    {
        /// <summary>
        /// The health system is located by type in Awake, so Start can push the initial values
        /// through it.
        /// </summary>
        [HideInInspector]
        public PlayerHealthSystem _healthstats;
        [HideInInspector]
        public int curHunger;
        [HideInInspector]
        public int maxHunger;
        private float HungerCurrentTime;
        private float HungerStartTime;
        private float HungerDelay;
        private int HungerDescreaseBy;

        [HideInInspector]
        public int curThirst;
        [HideInInspector]
        public int maxThirst;
        private float ThirstCurrentTime;
        private float ThirstStartTime;
        private float ThirstDelay;
        private int ThirstDescreaseBy;

        [HideInInspector]
        public int curStamina;
        [HideInInspector]
        public int maxStamina;
        
        /// <summary>
        /// Makes the need-drink tutorial start at most once per component lifetime.
        /// </summary>
        private bool once = false;

        /// <summary>
        /// When false, FixedUpdate does nothing, and PlayerSelectionSystem stops refreshing the
        /// bars.
        /// </summary>
        [HideInInspector]
        public bool isActivePlayer = true;

        void Awake()
        {
            _healthstats = FindObjectOfType<PlayerHealthSystem>();
        }

        void Start()
        {
            GetSavedData();

            StartHunger();
            StartThirst();
        }

        private void GetSavedData()
        {
            maxHunger = UserPrefs.CalHunger();
            maxThirst = UserPrefs.CalThirst();
            maxStamina = UserPrefs.CalStamina();

            // Every stat starts full.
            SetCurStats(maxHunger, maxThirst, maxStamina);
        }

        public void SetCurStats(int hunger, int thirst, int stamina)
        {
            curHunger = hunger;
            curThirst = thirst;
            curStamina = stamina;
            // The values are mirrored into the health system because it sends them to the status
            // bars.
            _healthstats.SetHunger(curHunger, maxHunger);
            _healthstats.SetThirst(curThirst, maxThirst);
            _healthstats.SetStamina(curStamina, maxStamina);
        }

        #region Get Cur
        /// <summary>
        /// The integer stats are returned widened to float.
        /// </summary>
        public float GetCurHunger()
        {
            return curHunger;
        }

        public float GetCurThirst()
        {
            return curThirst;
        }

        public float GetCurStamina()
        {
            return curStamina;
        }
        #endregion        

        /// <summary>
        /// This does not push to the health system; the next FixedUpdate does.
        /// </summary>
        public void SetFullHunger()
        {
            curHunger = maxHunger;
        }

        public void SetFullThirst()
        {
            curThirst = maxThirst;
        }

        #region Descrease

        public void DescreaseInHunger(int value)
        {
            // An empty stat or a non-positive amount is ignored, so the 0 returned between timer
            // ticks does nothing.
            if (curHunger <= 0 || value <= 0)
            {
                return;
            }
            curHunger -= value;
            if (curHunger < 0)
            {
                curHunger = 0;
            }
        }

        public void DescreaseInThirst(int value)
        {
            if (curThirst <= 0 || value <= 0)
            {
                return;
            }
            // Subtracts before the tutorial check and clamps after it, so the threshold test sees
            // the raw new value.
            curThirst -= value;
            // Need-drink tutorial fires once when thirst falls below half, e.g. under 50 of 100,
            // in WildPlay mode only.
            if(!once && UserPrefs.mode == MainMenu.Mode.WildPlay && !UserPrefs.isNeedDrinkFinished && curThirst < maxThirst*0.5f)
            {
                MonoSingleton<OtherTutorials>.Instance().OnStartTutorial(OtherTutorials.TutorialType.NeedDrink);
                once = true;
            }
            if (curThirst < 0)
            {
                curThirst = 0;
            }
        }

        public void DescreaseInStamina(int value)
        {
            if (curStamina <= 0 || value <= 0)
            {
                return;
            }
            curStamina -= value;
            if (curStamina < 0)
            {
                curStamina = 0;
            }
        }

        #endregion

        #region Inscrease

        public void IncreaseInHunger(int value)
        {
            // A full stat or a non-positive amount is ignored. An overshoot is clamped to the
            // maximum.
            if (curHunger >= maxHunger || value <= 0)
            {
                return;
            }
            curHunger += value;
            if (curHunger > maxHunger)
            {
                curHunger = maxHunger;
            }
        }

        public void IncreaseInThirst(int value)
        {
            if (curThirst >= maxThirst || value <= 0)
            {
                return;
            }
            curThirst += value;
            if (curThirst > maxThirst)
            {
                curThirst = maxThirst;
            }
        }

        public void IncreaseInStamina(int value)
        {
            if (curStamina >= maxStamina || value <= 0)
            {
                return;
            }
            curStamina += value;
            if (curStamina > maxStamina)
            {
                curStamina = maxStamina;
            }
        }

        #endregion

        #region Timers

        public void StartHunger()
        {
            HungerCurrentTime = 0f;
            HungerStartTime = Time.time;
            HungerDelay = MonoSingleton<Constants>.Instance().hungerDelay;
            HungerDescreaseBy = MonoSingleton<Constants>.Instance().hungerDescreaseBy;
        }
        /// <summary>
        /// Returns 0 until the delay has elapsed. It then restarts the timer and returns the drain
        /// amount, doubled below half. For example, with a maximum of 100, current 49 gives 98 &lt;
        /// 100, so the drain doubles; current 50 gives 100, which is not less, so the drain is
        /// normal.
        /// </summary>
        public int HungerTimeRecord()
        {
            if (HungerCurrentTime < HungerDelay)
            {
                return 0;
            }
            HungerCurrentTime = 0f;
            HungerStartTime = Time.time;
            if(curHunger*2 < maxHunger)
            {
                return HungerDescreaseBy * 2;
            }
            return HungerDescreaseBy;
        }

        private void Update_HungerDecrease()
        {
            // Elapsed time is measured from the last payout on each physics step.
            HungerCurrentTime = Time.time - HungerStartTime;
            DescreaseInHunger(HungerTimeRecord());
        }

        public void StartThirst()
        {
            ThirstCurrentTime = 0f;
            ThirstStartTime = Time.time;
            ThirstDelay = MonoSingleton<Constants>.Instance().thirstDelay;
            ThirstDescreaseBy = MonoSingleton<Constants>.Instance().thirstDescreaseBy;
        }
        public int ThirstTimeRecord()
        {
            if (ThirstCurrentTime < ThirstDelay)
            {
                return 0;
            }
            ThirstCurrentTime = 0f;
            ThirstStartTime = Time.time;
            // Uses the same below-half doubling rule as hunger.
            if(curThirst*2 < maxThirst)
            {
                return ThirstDescreaseBy * 2;
            }
            return ThirstDescreaseBy;
        }

        private void Update_ThirstDecrease()
        {
            ThirstCurrentTime = Time.time - ThirstStartTime;
            DescreaseInThirst(ThirstTimeRecord());
        }

        #endregion

        void FixedUpdate()
        {
            if (!isActivePlayer)
            {
                return;
            }

            Update_HungerDecrease();
            Update_ThirstDecrease();

            // Once the player is dead, the drain flags are left as they were.
            if (!GetComponent<Controller>().IsDeath)
            {
                CheckDeath();
            }
            // The values are pushed after the drains so the health system sees this step's values.
            _healthstats.SetHunger(curHunger, maxHunger);
            _healthstats.SetThirst(curThirst, maxThirst);
            _healthstats.SetStamina(curStamina, maxStamina);
        }

        /// <summary>
        /// Sets one drain flag for each stat at or below zero. It then has the health system
        /// recompute its combined drain switch.
        /// </summary>
        public void CheckDeath()
        {
            if(curHunger <= 0)
            {
                _healthstats.descreaseByHunger = true;
            }
            else
            {
                _healthstats.descreaseByHunger = false;
            }
            if(curThirst <= 0)
            {
                _healthstats.descreaseByThirst = true;
            }
            else
            {
                _healthstats.descreaseByThirst = false;
            }

            _healthstats.CheckStartHealth();
        }
    }
}
