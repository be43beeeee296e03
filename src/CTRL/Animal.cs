/*
 * Holds an animal's stats behind getter and setter pairs and turns named actions into Animator
 * parameter changes. Charactor derives from it, fills CharactorAnimator in Awake, sets the stats
 * from its level in Start, and calls PlayAnimation on each state change, so the Animator must be
 * assigned before any animation is played.
 */
using UnityEngine;
using CTRL;
using static Quests;

namespace CTRL
{
    /// <summary>
    /// 동물이 가지고 있어야할 기본적인 기능들을 정의해둔 클래스....
    /// </summary>
    public class Animal : MonoBehaviour
    {
        //동물의 속성과 동물의 애니메이션 재생을 한 클래스...
        [HideInInspector]
        public Animator CharactorAnimator;

        //동물의 속성
        private float health;
        private int healthPack;
        private float damageAmount;
        private float speed;

        //***********Animal의 속성파트
        public void SetHealth(float value)
        {
            // Health is clamped only from below: a hit larger than what is left stores exactly 0,
            // which the health <= 0 check in Charactor.gethit then catches.
            if (value < 0)
            {
                value = 0;
            }
            health = value;
        }
        public float GetHealth()
        {
            return health;
        }
        public void SetDamageAmount(float value)
        {
            damageAmount = value;
        }
        public float GetDamageAmount()
        {
            return damageAmount;
        }
        public void SetHealthPack(int value)
        {
            // Health packs are capped only from above at 3; a value of 5 stores 3, while lower
            // values pass through unchanged.
            if (value >= 3)
            {
                value = 3;
            }
            healthPack = value;
        }
        public int GetHealthPack()
        {
            return healthPack;
        }
        public void SetSpeed(float value)
        {
            speed = value;
        }
        public float GetSpeed()
        {
            return speed;
        }

        //***********Animal의 애니메이션 파트

        //파라 미터의 값을 세팅해주는 것은 똑같아요~ 키값을 가지고 값을 세팅한담에 애니메이션을 재생시키기~
        public void PlayAnimation(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // The Walk float drives the movement blend: 0 idle, 0.5 walk, 1 run, -1 backwards.
            // Names that are not listed match no case and change nothing.
            switch (value)
            {
                case "Idle":
                    CharactorAnimator.SetFloat("Walk", 0.0f);
                    break;
                case "Walk":
                    CharactorAnimator.SetFloat("Walk", 0.5f);
                    break;
                case "Run":
                    CharactorAnimator.SetFloat("Walk", 1f);
                    break;
                case "MoveBack":
                    CharactorAnimator.SetFloat("Walk", -1f);
                    break;
                // Revive zeroes the blend and jumps straight to the Move state by name.
                case "Revive":
                    CharactorAnimator.SetFloat("Walk", 0f);
                    CharactorAnimator.Play("Move");
                    break;
                // Walk is zeroed before the Death trigger so the body does not keep a moving blend
                // value while dying.
                case "Death":
                    CharactorAnimator.SetFloat("Walk", 0f);
                    CharactorAnimator.SetTrigger("Death");
                    break;
                case "Eat":
                    CharactorAnimator.SetTrigger("Eat");
                    break;
                // Every attack name except JumpAttack fires the same Attack trigger.
                case "Attack":
                    CharactorAnimator.SetTrigger("Attack");
                    break;
                case "Attack Left":
                    CharactorAnimator.SetTrigger("Attack");
                    break;
                case "AttackLeftStill":
                    CharactorAnimator.SetTrigger("Attack");
                    break;
                case "AttackRightStill":
                    CharactorAnimator.SetTrigger("Attack");
                    break;
                case "JumpAttack":
                    CharactorAnimator.SetTrigger("JumpAttack");
                    break;
                case "PounceAttack":
                    CharactorAnimator.SetTrigger("Attack");
                    break;
                case "Roar":
                    CharactorAnimator.SetTrigger("Roar");
                    break;
            }
        }
    }
}
