/*
 * Turns the player's trigger contacts into gameplay state and HUD button changes. A collider
 * tagged Dead enables eating, Water enables drinking and swimming and swaps the visible buttons,
 * and the three mushroom tags restore health, thirst or hunger before the mushroom is consumed and
 * replaced. Every handler returns early while the Controller on the same GameObject is inactive.
 * OnTriggerStay re-applies the Dead and Water state on each physics step of overlap, and
 * OnTriggerExit undoes it. One-off effects such as the water sound, the drink tutorial and
 * mushroom pickup happen only on entry.
 */
using MyTools;
using UnityEngine;

namespace CTRL
{
    public class PlayerCollisionSystem : MonoBehaviour
    {
        /// <summary>
        /// Runtime state is public but hidden in the inspector. The flags and target objects are
        /// written by the trigger handlers below.
        /// </summary>
        [HideInInspector]
        public bool canAttack = false;
        [HideInInspector]
        public bool canDrink;
        [HideInInspector]
        public bool canEat;
        [HideInInspector]   
        public bool isSprint = false;
        [HideInInspector]
        public bool isSwim;
        [HideInInspector]
        public GameObject TargetEatObject;
        [HideInInspector]
        public GameObject TargetObject;

        /// <summary>
        /// The Controller on this GameObject is fetched in Awake so that Start and every trigger
        /// handler can read its isActive flag.
        /// </summary>
        private Controller _controller;

        /// <summary>
        /// Makes the drink tutorial start at most once per component lifetime.
        /// </summary>
        private bool once;

        void Awake()
        {
            _controller = GetComponent<Controller>();
            isSwim = false;
        }

        /// <summary>
        /// Moves this object five units back along world z.
        /// </summary>
        void changeCam()
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 5f);
        }


        void OnTriggerEnter(Collider other)
        {
            // While the controller is inactive, triggers change no flags and no shared HUD
            // buttons.
            if (!_controller.isActive)
                return;

            // The eat target is the Dead object itself, so the eating action can reach it through
            // TargetEatObject.
            if (other.gameObject.CompareTag("Dead"))
            {
                MonoSingleton<UIReferenceManager>.Instance().ShowButton("Eat");
                canEat = true;
                TargetEatObject = other.gameObject;
            }

            if (other.gameObject.CompareTag("Water"))
            {
                // The water sound plays only on entry; OnTriggerStay repeats everything else here
                // except this sound and the tutorial.
                MonoSingleton<SoundManager>.Instance().playAnimalSound("Water");
                isSwim = true;
                // Entering water cancels sprint and hides Sprint and JumpAttack. OnTriggerExit
                // shows them again.
                _controller.ResetSprint();
                MonoSingleton<UIReferenceManager>.Instance().ShowButton("Drink");
                MonoSingleton<UIReferenceManager>.Instance().HideButton("Sprint");
                MonoSingleton<UIReferenceManager>.Instance().HideButton("JumpAttack");
                canDrink = true;
                // The drink tutorial fires at most once per component lifetime, only in WildPlay
                // mode and until its finished flag is set.
                if(!once && !UserPrefs.isDrinkFinished && UserPrefs.mode == MainMenu.Mode.WildPlay)
                {
                    MonoSingleton<OtherTutorials>.Instance().OnStartTutorial(OtherTutorials.TutorialType.Drink);
                    once = true;
                }
            }

            if (other.gameObject.CompareTag("RedRushroom"))
            {
                // Health restored equals a constant times UserPrefs.CalHealth(), for example 0.2 *
                // 100 = 20. InscreaseInHealth clamps the result at maximum health.
                _controller.PlayerHealth.InscreaseInHealth(MonoSingleton<Constants>.Instance().recoverFromRedMushroom * UserPrefs.CalHealth());
                // The mushroom is taken out of the map's target list before it is destroyed, so
                // the list keeps no destroyed entry.
                MonoSingleton<SetTargetInMap>.Instance().FindObjects.Remove(other.gameObject);
                // The effect is spawned before Destroy while the mushroom's position can still be
                // read.
                Instantiate("Effects/Red", other.gameObject);
                Destroy(other.gameObject);
                // The spawner is told which colour was eaten so it can replace that type.
                MonoSingleton<RushroomSpawner>.Instance().RemoveOldAndCreatNew(RushroomSpawner.RushroomType.RED);
                // Counts one pickup toward find quests keyed by the tag name.
                MonoSingleton<QuestManager>.Instance().QuestCheck(Quests.QuestType.FindTypeQuest, "RedRushroom", 1);
            }

            if (other.gameObject.CompareTag("BlueRushroom"))
            {
                _controller.PlayerStats.IncreaseInThirst(MonoSingleton<Constants>.Instance().recoverFromBlueMushroom * UserPrefs.CalThirst());
                MonoSingleton<SetTargetInMap>.Instance().FindObjects.Remove(other.gameObject);
                Instantiate("Effects/Blue", other.gameObject);
                Destroy(other.gameObject);
                MonoSingleton<RushroomSpawner>.Instance().RemoveOldAndCreatNew(RushroomSpawner.RushroomType.BLUE);
                MonoSingleton<QuestManager>.Instance().QuestCheck(Quests.QuestType.FindTypeQuest, "BlueRushroom", 1);
            }

            if (other.gameObject.CompareTag("GreenRushroom"))
            {
                _controller.PlayerStats.IncreaseInHunger(MonoSingleton<Constants>.Instance().recoverFromGreenMushroom * UserPrefs.CalHunger());
                MonoSingleton<SetTargetInMap>.Instance().FindObjects.Remove(other.gameObject);
                Instantiate("Effects/Green", other.gameObject);
                Destroy(other.gameObject);
                MonoSingleton<RushroomSpawner>.Instance().RemoveOldAndCreatNew(RushroomSpawner.RushroomType.GREEN);
                MonoSingleton<QuestManager>.Instance().QuestCheck(Quests.QuestType.FindTypeQuest, "GreenRushroom", 1);
            }
        }

        /// <summary>
        /// Re-asserts the Dead and Water state on every physics step of overlap, so the flags and
        /// buttons stay set while the player remains inside.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
            if (!_controller.isActive)
                return;

            if (other.gameObject.CompareTag("Dead"))
            {
                MonoSingleton<UIReferenceManager>.Instance().ShowButton("Eat");
                canEat = true;
                TargetEatObject = other.gameObject;
            }

            if (other.gameObject.CompareTag("Water"))
            {
                isSwim = true;
                _controller.ResetSprint();
                MonoSingleton<UIReferenceManager>.Instance().ShowButton("Drink");
                MonoSingleton<UIReferenceManager>.Instance().HideButton("Sprint");
                MonoSingleton<UIReferenceManager>.Instance().HideButton("JumpAttack");
                canDrink = true;
            }
            
        }
        void OnTriggerExit(Collider other)
        {
            if (!_controller.isActive)
                return;

            // canAttack and TargetObject are only cleared in this class, on leaving an Enemy
            // trigger.
            if (other.gameObject.CompareTag("Enemy"))
            {
                canAttack = false;
                TargetObject = null;
            }

            if (other.gameObject.CompareTag("Dead"))
            {
                MonoSingleton<UIReferenceManager>.Instance().HideButton("Eat");
                canEat = false;
                TargetEatObject = null;
            }

            if (other.gameObject.CompareTag("Water"))
            {
                isSwim = false;
                MonoSingleton<UIReferenceManager>.Instance().HideButton("Drink");
                MonoSingleton<UIReferenceManager>.Instance().ShowButton("Sprint");
                MonoSingleton<UIReferenceManager>.Instance().ShowButton("JumpAttack");
                canDrink = false;
            }
        }        

        /// <summary>
        /// Eat and Drink start hidden, so they appear only once a matching trigger is entered. Like
        /// the handlers, this runs only for an active controller.
        /// </summary>
        void Start()
        {
            if (_controller.isActive)
            {
                MonoSingleton<UIReferenceManager>.Instance().HideButton("Eat");
                MonoSingleton<UIReferenceManager>.Instance().HideButton("Drink");
            }
        }

        /// <summary>
        /// Loads a prefab by resource path through ResourceManager and spawns it at go's position
        /// with no rotation. The body calls the inherited Object.Instantiate overload.
        /// </summary>
        private void Instantiate(string path, GameObject go)
        {
            Instantiate(MonoSingleton<ResourceManager>.Instance().Load<GameObject>(path), go.transform.position, Quaternion.identity);
        }


    }
}
