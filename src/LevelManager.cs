/*
 * Tracks experience toward the next level and persists it through UserPrefs. Start loads the saved
 * current XP and threshold. IncreaseInXp adds points, levels up as many times as the total allows,
 * shows a floating popup and refreshes the bar. Start_Xp raises the threshold cumulatively, so XP
 * is never reset on level up.
 */
using System.Collections;
using CTRL;
using MyTools;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    private int CurrentLevelXP;
    private int MaxLevelXP;

    public Slider XpFill;
    public Text XpText;

    private bool start;

    private Controller Player;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Controller>();
        setXp(UserPrefs.CurrentLevelXP, UserPrefs.CurrentMaxXP);
    }

    public void GivePoints()
    {
        IncreaseInXp(1000);
    }

    public void IncreaseInXp(int Value)
    {
        // Zero or negative gains are ignored, so no popup appears.
        if (Value <= 0)
        {
            return;
        }
        
        CurrentLevelXP += Value;
        UserPrefs.CurrentLevelXP = CurrentLevelXP;

        // Each pass raises the threshold, so one large gain can level up several times. For
        // example, if CalXpRequiredForLevel returned 1000, 2500 XP against 1000 would raise the
        // threshold to 2000 and then 3000, giving two level-ups.
        while (CurrentLevelXP >= MaxLevelXP)
        {
            UserPrefs.CurrentLevel++;
            Player.ShowLevelUp();
            MonoSingleton<SoundManager>.Instance().playGameEffectSound("LevelUp");
            GameObject.Find("Level").GetComponentInChildren<Text>().text = "Lvl : " + UserPrefs.CurrentLevel;
            Start_Xp();
        }
        GameObject go = MonoSingleton<UIReferenceManager>.Instance().Instantiate("UIPrefabs/GetPoints");
        // A random horizontal offset between -100 and 100 spreads out repeated popups.
        go.GetComponentInChildren<Text>().transform.localPosition = new Vector3(Random.Range(-100, 100), 0f, 0f);
        go.GetComponentInChildren<Text>().text = "Xp +" + Value;
        // The popup is destroyed after one second.
        Destroy(go, 1);
        setXp(CurrentLevelXP, MaxLevelXP);
    }

    private void SetSystem()
    {
        XpFill.value = (float)CurrentLevelXP / (float)MaxLevelXP;
        XpText.text = "XP : " + CurrentLevelXP + "/" + MaxLevelXP;
    }

    /// <summary>
    /// Every call refreshes the bar and saves XP.
    /// </summary>
    public void setXp(int _CurrentValue, int _MaxValue)
    {
        CurrentLevelXP = _CurrentValue;
        MaxLevelXP = _MaxValue;
        SetSystem();

        UserPrefs.SaveXp();
    }

    /// <summary>
    /// Waits one frame, then spawns the level-up effect as a child of the player at local origin
    /// and unit scale.
    /// </summary>
    IEnumerator ShowLevelUpEffect()
    {
        yield return null;
        GameObject go = Instantiate(Resources.Load("Effect/LevelUp")) as GameObject;
        go.transform.parent = Player.transform;

        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    public void Start_Xp()
    {
        MaxLevelXP += UserPrefs.CalXpRequiredForLevel();

        UserPrefs.CurrentMaxXP = MaxLevelXP;

        setXp(CurrentLevelXP, MaxLevelXP);
    }
}
