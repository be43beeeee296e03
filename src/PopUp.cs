/*
 * Handles a popup dialog whose behaviour comes from inspector flags. Start hides the main menu or
 * the HUD, depending on isOnMenu, and fills whichever text fields are assigned. OnButtonPress
 * restores whatever was hidden, then acts on the button ID, usually destroying the popup. The Buy
 * path trades 200 meat for one power attack and saves both values. The WatchVideo path asks Agent
 * for a video and passes resurrectForFree as the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using CTRL;
using MyTools;

public class PopUp : MonoBehaviour
{
    public bool BuyPowerAttack;
    public bool isOnMenu;
    public bool revive;
    public Text CurrentLevel;
    public GameObject meat;
    public Text Total_Meat;
    public int Value;
    public Text Xp;

    void BuyWithMeats()
    {
        if (BuyPowerAttack)
        {
            // The purchase needs at least 200 meat.
            if (UserPrefs.total_meat_num >= 200)
            {

                UserPrefs.total_meat_num -= 200;
                UserPrefs.PowerAttack++;
                // Both changed values are saved at once, and the special-attack buttons are
                // refreshed.
                Singleton<SaveManager>.Instance().SetInt("PowerAttack", UserPrefs.PowerAttack);
                Singleton<SaveManager>.Instance().SetInt("total_meat_num", UserPrefs.total_meat_num);
                MonoSingleton<GameManager>.Instance().SpecialAttackButtons();
            }
            else MonoSingleton<UIReferenceManager>.Instance().Instantiate("UI/ShortOfCoins");
        }
    }
    public void InappPurchaseText(int Amount)
    {
        Xp.text = " +" + Amount;
    }

    public void OnButtonPress(string ID)
    {
        MonoSingleton<SoundManager>.Instance().playGameEffectSound("Click");
        // The menu or HUD is restored for every ID, including IDs no case handles.
        if (isOnMenu)
            MonoSingleton<MainMenu>.Instance().gameObject.SetActive(true);
        else
        {
            MonoSingleton<UIReferenceManager>.Instance().ShowHud();
        }

        switch (ID)
        {
            case "BackButton":

                Destroy(gameObject);
                break;

            case "OK":
                Destroy(gameObject);
                break;

            case "Review":
                Destroy(gameObject);
                MonoSingleton<UIReferenceManager>.Instance().Instantiate("UI/Thanks");
                break;

            case "Yes":
                Destroy(gameObject);
                MonoSingleton<UIReferenceManager>.Instance().Instantiate("UI/RateUs");
                break;

            case "No":
                Destroy(gameObject);
                break;

            case "Buy":
                BuyWithMeats();
                Destroy(gameObject);
                break;

            case "StartOver":
                Destroy(gameObject);
                break;
            case "WatchVideo":
                // The popup is destroyed now; resurrectForFree runs later as Agent's callback.
                Agent.Instance().ShowFreeView(resurrectForFree);
                Destroy(gameObject);
                break;
        }
    }

    public void resurrectForFree(int gold)
    {
        // Finds the object by name rather than by tag, restores its Player tag and revives it.
        GameObject.Find("Player").tag = "Player";
        GameObject.Find("Player").GetComponent<Controller>().AliveAfterWatchVideo();
        Destroy(this.gameObject);
    }

    void Start()
    {
        if (isOnMenu)
            MonoSingleton<MainMenu>.Instance().gameObject.SetActive(false);
        else
        {
            MonoSingleton<UIReferenceManager>.Instance().HideHud();
        }
        // Each text field is optional and filled only when assigned.
        if (Xp != null)
            Xp.text = Value.ToString();

        if (CurrentLevel != null)
            CurrentLevel.text = UserPrefs.CurrentLevel.ToString();

        if (Total_Meat != null)
            Total_Meat.text = "X " + UserPrefs.total_meat_num;

        if (BuyPowerAttack)
        {
            meat.SetActive(true);
            // This overwrites the Value text written to Xp above.
            Xp.text = "Buy Power Attack for 200 Meat";
        }
    }
}
