/*
 * Drives a level-select panel: on start each level entry gets a passed, current or locked look
 * from UserPrefs.maxlevel, and a level button stores the chosen level in UserPrefs before loading
 * scene index 1. Show and Hide slide the panel in and out over half a second, and the back button
 * hands control to Agent's ShowCustom.
 */
using UnityEngine;
using UnityEngine.UI;
public class AdventureUI : MonoBehaviour {
    
    public Transform[] Levels;
	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            // Entries are zero-based while maxlevel is one-based: with maxlevel 3, entries 0 and 1
            // show as passed, entry 2 is the current playable one, and entries 3 onward are locked
            // and not clickable.
            if (i < UserPrefs.maxlevel - 1)
            {
                Levels[i].transform.Find("LevelPass").gameObject.SetActive(true);
                Levels[i].GetComponent<Button>().interactable = true;
            }
            else if (i == UserPrefs.maxlevel - 1)
            {
                Levels[i].transform.Find("LevelUnPass").gameObject.SetActive(true);
                Levels[i].GetComponent<Button>().interactable = true;

            }
            else
            {
                Levels[i].transform.Find("LevelLock").gameObject.SetActive(true);
                Levels[i].GetComponent<Button>().interactable = false;
            }
        }
	}
	
    public void Show()
    {
        TweenPosition.Begin(gameObject , 0.5f , Vector2.zero).ignoreTimeScale = true;
    }

    public void Hide()
    {
        TweenPosition.Begin(gameObject, 0.5f, Vector3.right * 1000);
    }

    public void OnBackButtonClick()
    {
        Hide();
        Agent.Instance().ShowCustom();
    }

    public void OnLevelButtonClick(int id)
    {
        MyTools.MonoSingleton<SoundManager>.Instance().playGameEffectSound("Click");
        UserPrefs.selectedLevelIndex = id;
        // id is one-based, so id 1 reads levels[0].
        UserPrefs.selectedLevel = Constants.Instance().levels[UserPrefs.selectedLevelIndex - 1];
        Application.LoadLevel(1);
    }
}
