/*
 * One reward tile: UpdateUI writes "Day N" and the reward amount to its labels, and shows the
 * selection image only when DailyReward has set isValid.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardItem : MonoBehaviour {

    public Text day_Text;

    public int day;

    public Text reward_Text;

    public int reward;

    public Image selected_Image;

    public bool isValid;
    
    public void UpdateUI() {
        day_Text.text = "Day "+day;
        reward_Text.text = reward.ToString();

        if (isValid) {
            selected_Image.gameObject.SetActive(true);
        } else {
            selected_Image.gameObject.SetActive(false);
        }
    }
}
