/*
 * Refreshes the kill-statistics page each time it is enabled, filling in the total kill count, the
 * meat count and the kill count for each enemy from UserPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class KillInfo : MonoBehaviour {
    public GameObject[] enemies;
    public Text totalKill;
    public Text totalMeat;
    void OnEnable() {
        SetTotalKill();
        ChangeMeat();
        SetKillNums();
  }

    public void SetKillNums() {
        for (int i = 0; i < enemies.Length; i++) {
            for (int k = 0; k < UserPrefs.kill_num_array.Length; k++) {
                // Each enemy object takes the count from the first kill_num_array entry whose name
                // appears in its own name, and writes it to its child "KillsNum" Text.
                if (enemies[i].name.Contains(UserPrefs.kill_num_array[k].name)) {
                    enemies[i].transform.Find("KillsNum").gameObject.GetComponent<Text>().text = UserPrefs.kill_num_array[k].num.ToString();
                    break;
                }

            }
        }
    }

    public void SetTotalKill() {
        totalKill.text = UserPrefs.kills_num.ToString();
    }

    public void ChangeMeat() {
        totalMeat.text = UserPrefs.total_meat_num.ToString();
    }

}
