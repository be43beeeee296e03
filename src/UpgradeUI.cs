using UnityEngine;
using UnityEngine.UI;
using MyTools;

/// <summary>
/// Upgrade tab of the menu: spends meat on the health, power and speed levels that
/// UserPrefs.CalHealth, CalDamage and CalSpeed read.
/// </summary>
public class UpgradeUI : MonoBehaviour {

    public Text totalMeat;
    public Text hpLevel;
    public Text powerLevel;
    public Text speedLevel;

    void OnEnable() {
        ChangeMeat();
    }

    public void ChangeMeat() {
        totalMeat.text = UserPrefs.total_meat_num.ToString();
        hpLevel.text = "Lv " + UserPrefs.hp_level;
        powerLevel.text = "Lv " + UserPrefs.power_level;
        speedLevel.text = "Lv " + UserPrefs.speed_level;
    }

    /// <summary>
    /// id is "Health", "Power" or "Speed". Each step costs 100 meat times the level it reaches:
    /// level 0 to 1 costs 100, 1 to 2 costs 200. With too little meat nothing is spent.
    /// </summary>
    public void OnUpgradeButtonClick(string id) {
        MonoSingleton<SoundManager>.Instance().playGameEffectSound("Click");
        int level = id == "Health" ? UserPrefs.hp_level : id == "Power" ? UserPrefs.power_level : UserPrefs.speed_level;
        int price = 100 * (level + 1);
        if (UserPrefs.total_meat_num < price) {
            return;
        }
        UserPrefs.total_meat_num -= price;
        switch (id) {
            case "Health":
                UserPrefs.hp_level++;
                Singleton<SaveManager>.Instance().SetInt("hp_level", UserPrefs.hp_level);
                break;
            case "Power":
                UserPrefs.power_level++;
                Singleton<SaveManager>.Instance().SetInt("power_level", UserPrefs.power_level);
                break;
            default:
                UserPrefs.speed_level++;
                Singleton<SaveManager>.Instance().SetInt("speed_level", UserPrefs.speed_level);
                break;
        }
        Singleton<SaveManager>.Instance().SetInt("total_meat_num", UserPrefs.total_meat_num);
        MonoSingleton<MainMenu>.Instance().SetAllMeatAmount();
    }
}
