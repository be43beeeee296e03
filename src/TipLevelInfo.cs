/*
 * Fills a level tip card from level data and later slides it to the origin or removes it; in
 * Adventure mode, Awake fills it by itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipLevelInfo : MonoBehaviour
{
    public Text level;
    public Text title;
    public Image icon;
    public Text content;
    void Awake()
    {
        if (UserPrefs.mode == MainMenu.Mode.Adventure)
        {
            // The stored index is one-based, so index 3 reads element 2 of the levels array.
            UserPrefs.selectedLevel = Constants.Instance().levels[UserPrefs.selectedLevelIndex - 1];
            SetLevelInfo(UserPrefs.selectedLevel);
        }
    }

    public void SetLevelInfo(Level lv)
    {
        level.text = "Level " + lv.index;
        title.text = lv.title;
        icon.sprite = lv.icon;
        content.text = "X " + lv.num;
    }



    public void Show()
    {
        TweenPosition.Begin(gameObject, .5f, Vector3.zero).ignoreTimeScale = true;
    }
    public void Hide()
    {
        Destroy(gameObject, 0.1f);
    }



}
