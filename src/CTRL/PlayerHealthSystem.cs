/*
 * Owns the player's health and pushes all four stats to the top status bars. Awake finds the
 * PlayerSelectionSystem and the Player-tagged Controller. Start arms the regeneration timer,
 * pushes the current values and arms the drain timer. PlayerStatsSystem feeds hunger, thirst and
 * stamina through the setters and sets the two descreaseBy flags, which CheckStartHealth folds
 * into one drain switch. In each LateUpdate while the player is alive, health first regenerates on
 * its timer, then drains if the switch is on; otherwise the drain timer restarts. The values are
 * then sent to the UI.
 */
using MyTools;
using UnityEngine;
using UnityEngine.UI;

namespace CTRL
{
    public class PlayerHealthSystem : MonoBehaviour
    {

        private PlayerSelectionSystem selection;
        private Controller player;

        /// <summary>
        /// These flags are set by PlayerStatsSystem.CheckDeath when hunger or thirst reaches zero.
        /// </summary>
        public bool descreaseByHunger;
        public bool descreaseByThirst;
        bool descreaseInHealth;

        float curHealth;
        float maxHealth;
        int curHunger;
        int maxHunger; 
        int curThirst;
        int maxThirst;
        int curStamina;
        int maxStamina;

        /// <summary>
        /// Drain timer fields. HealthDealy is the interval shared by both the drain and the
        /// regeneration timers.
        /// </summary>
        private float HealthDealy;
        private float HealthCurrentTime;
        private float HealthStartTime;
        float HealthDescreaseBy;

        /// <summary>
        /// Regeneration timer; HealthIncreaseBy is its base step.
        /// </summary>
        private float CurrentTime;
        private float StartTime;
        float HealthIncreaseBy;

        void Awake()
        {
            selection = FindObjectOfType<PlayerSelectionSystem>();
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<Controller>();
        }

        void Start()
        {            
            Start_Health();
            SetSystem();
            ResetHealth();
        }


        public void SetHealth(float curHealth, float maxHealth)
        {
            this.curHealth = curHealth;
            this.maxHealth = maxHealth;
        }

        public void SetHunger(int curHunger, int maxHunger)
        {
            this.curHunger = curHunger;
            this.maxHunger = maxHunger;
        }

        public void SetThirst(int curThirst, int maxThirst)
        {
            this.curThirst = curThirst;
            this.maxThirst = maxThirst;
        }

        public void SetStamina(int curStamina, int maxStamina)
        {
            this.curStamina = curStamina;
            this.maxStamina = maxStamina;
        }

        public void SetSystem()
        {
            selection.SetTopStatu(curHealth,maxHealth,curHunger,maxHunger,curThirst,maxThirst,curStamina,maxStamina);
        }

        public void DescreaseInHealth(float value)
        {
            // A player already at zero takes no more damage, so Dead is triggered only once.
            if(curHealth <= 0)
            {
                return;
            }

            // Non-positive values are ignored, so the 0 returned between drain ticks changes
            // nothing.
            if (value > 0)
            {
                curHealth -= value;
                // Health is clamped at zero before the controller is told of the death and of the
                // new value.
                if (curHealth <= 0)
                {
                    curHealth = 0;
                    player.Dead();
                }
                player.SetHealth(curHealth);
            }           
        }

        public void InscreaseInHealth(float value)
        {
            // Healing stops at full health, so a zero or regen tick at maximum costs nothing.
            if (curHealth >= maxHealth)
            {
                return;
            }
            if (value > 0)
            {
                curHealth += value;                
                // Overshoot clamps to the maximum, for example 99.5 + 1 with a maximum of 100
                // gives 100.
                if (curHealth >= maxHealth)
                {
                    curHealth = maxHealth;
                }
                player.SetHealth(curHealth);
            }
        }

        
        /// <summary>
        /// Health drains if either hunger or thirst is exhausted.
        /// </summary>
        public void CheckStartHealth()
        {
            if (descreaseByHunger || descreaseByThirst)
            {
                descreaseInHealth = true;
            }
            else
            {
                descreaseInHealth = false;
            }
        }

        
        public void Start_Health()
        {
            CurrentTime = 0f;
            StartTime = Time.time;
            HealthDealy = MonoSingleton<Constants>.Instance().healthDelay;
            // The regeneration step is fixed at 0.01 before UserPrefs.CalHealth() scales it.
            HealthIncreaseBy = 0.01f;
        }
        
        public void ResetHealth()
        {
            HealthCurrentTime = 0f;
            HealthStartTime = Time.time;
            HealthDealy = MonoSingleton<Constants>.Instance().healthDelay;
        }

        public void ResetHealthDescreaseBy()
        {
            HealthDescreaseBy = 0f;

            if (descreaseByHunger)
            {
                HealthDescreaseBy += MonoSingleton<Constants>.Instance().healthDescreaseByHunger;
            }

            if (descreaseByThirst)
            {
                HealthDescreaseBy += MonoSingleton<Constants>.Instance().healthDescreaseByThirst;
            }

        }

        /// <summary>
        /// Returns 0 until the elapsed time reaches the delay. It then restarts the timer and
        /// returns one step. For example, with a delay of 2 and CalHealth 100, health rises by 1
        /// every two seconds.
        /// </summary>
        public float TimeRecord()
        {
            if (CurrentTime < HealthDealy)
            {
                return 0;
            }
            CurrentTime = 0f;
            StartTime = Time.time;
            return HealthIncreaseBy * UserPrefs.CalHealth();
        }
        
        public float HealthTimeRecord()
        {
            if (HealthCurrentTime < HealthDealy)
            {
                return 0;
            }
            HealthCurrentTime = 0f;
            HealthStartTime = Time.time;
            // The drain per tick is the summed hunger and thirst constants scaled by CalHealth, so
            // both being exhausted drains faster.
            return HealthDescreaseBy * UserPrefs.CalHealth();
        }


        public void Update_HealthDescrease()
        {
            // The amount is recomputed on each call, so a flag change applies at the next payout.
            ResetHealthDescreaseBy();
            HealthCurrentTime = Time.time - HealthStartTime;
            DescreaseInHealth(HealthTimeRecord());
        }

        
        public void Update_HealthIncrease()
        {
            CurrentTime = Time.time - StartTime;
            InscreaseInHealth(TimeRecord());
        }


        void LateUpdate()
        {
            if (player.IsDeath)
            {
                return;
            }
            Update_HealthIncrease();
            if (descreaseInHealth)
            {
                Update_HealthDescrease();
            }
            else
            {
                // While not draining, the drain timer keeps restarting, so the first drain comes a
                // full delay after hunger or thirst hits zero.
                ResetHealth();
            }
            // The status bars are refreshed every frame whether or not a value changed.
            SetSystem();
        }

    }
}
