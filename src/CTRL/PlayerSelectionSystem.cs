/*
 * Shows the player's health, hunger, thirst and stamina as slider fractions at the top of the
 * screen, and shows the level label at Start. SetTopStatu writes the sliders only while a
 * Player-tagged object exists and its PlayerStatsSystem reports isActivePlayer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CTRL
{
    public class PlayerSelectionSystem : MonoBehaviour
    {
        [HideInInspector]
        public GameObject activePlayer;
        public Slider health;
        public Slider hungry;
        public Slider thirsty;
        public Slider speed;

        void Start()
        {
            SetActivePlayer();

            GameObject.Find("Level").GetComponentInChildren<Text>().text = "Lvl : " + UserPrefs.CurrentLevel;
        }

        public void SetTopStatu(float curhealth, float maxhealth, int curhungry, int maxhungry, int curthirsty, int maxthirsty, int curspeed, int maxspeed)
        {
            // The integer pairs are cast to float before dividing, so 37 of 100 gives 0.37 rather
            // than 0.
            if(GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatsSystem>().isActivePlayer)
            {
                health.value = curhealth / maxhealth;
                hungry.value = (float)curhungry / (float)maxhungry;
                thirsty.value = (float)curthirsty / (float)maxthirsty;
                speed.value = (float)curspeed / (float)maxspeed;
            }
        }

        private void SetActivePlayer()
        {
            activePlayer = GameObject.FindGameObjectWithTag("Player");
        }
    }
}
