using UnityEngine;
using MyTools;

/// <summary>
/// One-time hints shown during play: power attack, drink and need-drink. Each shows at most once
/// and its finished flag is saved when it closes.
/// </summary>
public class OtherTutorials : MonoSingleton<OtherTutorials>
{
    public enum TutorialType
    {
        PowerAttack,
        Drink,
        NeedDrink
    }

    /// <summary>
    /// One entry per TutorialType, in the enum's order.
    /// </summary>
    public Tutorials.TutorialInfo[] tutorials;

    // The hint on screen, or -1.
    private int current = -1;

    public void OnStartTutorial(TutorialType type)
    {
        // A hint already on screen, or one finished before, is not shown again.
        if (current >= 0 || IsFinished(type))
        {
            return;
        }
        current = (int)type;
        tutorials[current].OnEnter();
        StartCoroutine(tutorials[current].OnShowing());
    }

    public void OnNext()
    {
        if (current < 0)
        {
            return;
        }
        tutorials[current].OnExit();
        switch ((TutorialType)current)
        {
            case TutorialType.PowerAttack:
                UserPrefs.isPowerAttackFinished = true;
                SaveManager.Instance().SetBool("isPowerAttackFinished", UserPrefs.isPowerAttackFinished);
                break;
            case TutorialType.Drink:
                UserPrefs.isDrinkFinished = true;
                SaveManager.Instance().SetBool("isDrinkFinished", UserPrefs.isDrinkFinished);
                break;
            case TutorialType.NeedDrink:
                UserPrefs.isNeedDrinkFinished = true;
                SaveManager.Instance().SetBool("isNeedDrinkFinished", UserPrefs.isNeedDrinkFinished);
                break;
        }
        current = -1;
    }

    bool IsFinished(TutorialType type)
    {
        switch (type)
        {
            case TutorialType.PowerAttack:
                return UserPrefs.isPowerAttackFinished;
            case TutorialType.Drink:
                return UserPrefs.isDrinkFinished;
            default:
                return UserPrefs.isNeedDrinkFinished;
        }
    }
}
