/*
 * Drives the main menu. Awake loads saved preferences once, guarded by UserPrefs.OnGameStart, and
 * OnMenuButtonClick dispatches every menu button by string ID. The mode buttons store
 * UserPrefs.mode, which GameManager reads in the game scene, and then either load that scene or
 * open the adventure or battle selection UI. "Plus" and "Minus" open and close a panel with four
 * tabs (upgrade, kills, settings, more games). ResetPlusBtn returns every tab to its idle look
 * before one is selected.
 */
using UnityEngine;
using MyTools;

public class MainMenu : MonoSingleton<MainMenu> {
    public enum Mode {
        WildPlay,
        Adventure,
        Battle,
        None
    }

    public AdventureUI adventureui;

    public BattlesUI battlesui;

    public GameObject SetPnl;

    public GameObject plusBtn;

    public GameObject minusBtn;

    public UpgradeUI upgradeui;

    public KillInfo killinfo;

    public SettingUI settingui;

    public GameObject moregameui;

    public GameObject upgradeBtn;

    public GameObject killBtn;

    public GameObject settingBtn;

    public GameObject moregameBtn;

    void Awake() {
        if (UserPrefs.OnGameStart) {
            // After the flag is cleared, later passes through here skip UserPrefs.Load for as long
            // as the flag keeps that value.
            UserPrefs.Load();
            UserPrefs.OnGameStart = false;
        }

        // Deactivated at once, so Start runs only when other code activates this object again.
        gameObject.SetActive(false);
    }

    void Start() {
        MonoSingleton<SoundManager>.Instance().InitMusicAndSoundVolumn();
        MonoSingleton<SoundManager>.Instance().PlayMenuBGSound();

        // GameManager's "Upgrade" button sets this before loading the menu scene, so the panel
        // opens straight on the upgrade tab.
        if (UserPrefs.isUpgrade) {
            OnMenuButtonClick("Plus");
            UserPrefs.isUpgrade = false;
        }

    }

    public void OnMenuButtonClick(string ID) {
        if (string.IsNullOrEmpty(ID))
            return;

        MonoSingleton<SoundManager>.Instance().playGameEffectSound("Click");

        switch (ID) {
            case "WildPlay": {
                UserPrefs.mode = Mode.WildPlay;
                Application.LoadLevel(1);
                break;
            }
            case "Adventrues": {
                UserPrefs.mode = Mode.Adventure;
                adventureui.Show();
                break;
                }
            case "Battles": {
                UserPrefs.mode = Mode.Battle;
                battlesui.Show();
                break;
                }
            case "Plus": {

                    SetPnl.SetActive(true);
                    // Clearing onFinished removes any HideSetPnl callback added by "Minus";
                    // otherwise that callback would deactivate the panel when this grow tween
                    // ends.
                    TweenScale.Begin(SetPnl, 0.5f, Vector3.one).onFinished.Clear();
                    // The recursive call makes the upgrade tab the default page.
                    OnMenuButtonClick("Upgrade");

                    plusBtn.SetActive(false);
                    minusBtn.SetActive(true);

                    Agent.Instance().ShowBannerMB();

                    break;
             }

            case "Minus": {
                    // The panel is deactivated only after the shrink tween finishes, through
                    // HideSetPnl.
                    TweenScale.Begin(SetPnl, 0.5f, Vector3.zero).onFinished.Add(new EventDelegate(this, "HideSetPnl"));
                    plusBtn.SetActive(true);
                    minusBtn.SetActive(false);

                    Agent.Instance().CloseBanner();

                    break;
                    }

            case "MoreGame": {

                    // Opens the panel as "Plus" does, which selects the upgrade tab, then switches
                    // to the more-games tab.
                    OnMenuButtonClick("Plus");
                    OnMenuButtonClick("MoreGameInfo");
                break;
                    }

            // Every tab case follows the same steps: reset all tabs, make its own button
            // non-interactable, swap its Off image for On, and show its page.
            case "Upgrade": {
                    ResetPlusBtn();
                    upgradeBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    upgradeBtn.transform.Find("Off").gameObject.SetActive(false);
                    upgradeBtn.transform.Find("On").gameObject.SetActive(true);
                    upgradeui.gameObject.SetActive(true);
                    break;
             }
            case "KillInfo": {
                    ResetPlusBtn();
                    killBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    killBtn.transform.Find("Off").gameObject.SetActive(false);
                    killBtn.transform.Find("On").gameObject.SetActive(true);
                    killinfo.gameObject.SetActive(true);
                    break;
                    }
            case "Setting": {
                    ResetPlusBtn();
                    settingBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    settingBtn.transform.Find("Off").gameObject.SetActive(false);
                    settingBtn.transform.Find("On").gameObject.SetActive(true);
                    settingui.gameObject.SetActive(true);
                    break;
            }
            case "MoreGameInfo": {
                    ResetPlusBtn();
                    moregameBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    moregameBtn.transform.Find("Off").gameObject.SetActive(false);
                    moregameBtn.transform.Find("On").gameObject.SetActive(true);
                    moregameui.gameObject.SetActive(true);
                    break;
            }
            case "MoreInfo": {
                    Agent.Instance().ShowMore();
                    break;
            }


        }
    }

    public void HideSetPnl() {
        SetPnl.SetActive(false);
    }

    /// <summary>
    /// Makes all four tab buttons interactable again with their Off image, and hides all four
    /// pages. The tab cases rely on this to leave exactly one page showing.
    /// </summary>
    void ResetPlusBtn() {
        upgradeBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;
        killBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;
        settingBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;
        moregameBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;

        upgradeBtn.transform.Find("On").gameObject.SetActive(false);
        killBtn.transform.Find("On").gameObject.SetActive(false);
        settingBtn.transform.Find("On").gameObject.SetActive(false);
        moregameBtn.transform.Find("On").gameObject.SetActive(false);

        upgradeBtn.transform.Find("Off").gameObject.SetActive(true);
        killBtn.transform.Find("Off").gameObject.SetActive(true);
        settingBtn.transform.Find("Off").gameObject.SetActive(true);
        moregameBtn.transform.Find("Off").gameObject.SetActive(true);
        
        upgradeui.gameObject.SetActive(false);
         killinfo.gameObject.SetActive(false);
         settingui.gameObject.SetActive(false);
        moregameui.gameObject.SetActive(false);

    }

    /// <summary>
    /// Asks the upgrade and kill pages to refresh their meat display; KillInfo reads
    /// UserPrefs.total_meat_num.
    /// </summary>
    public void SetAllMeatAmount() {
        upgradeui.ChangeMeat();
        killinfo.ChangeMeat();
    }


}
