/*
 * Animal-choice panel: a button stores its name in UserPrefs.selectedAnimal and loads scene index
 * 1, while Show and Hide tween the panel between the origin and 1000 units right.
 */
using MyTools;
using UnityEngine;

public class BattlesUI : MonoBehaviour {

    public void Show()
    {
        TweenPosition.Begin(gameObject, 0.5f, Vector2.zero).ignoreTimeScale = true;
    }

    public void Hide()
    {
        TweenPosition.Begin(gameObject, 0.5f, Vector3.right * 1000);
    }

    public void OnAnimalButtonClick(string name)
    {
        MonoSingleton<SoundManager>.Instance().playGameEffectSound("Click");
        UserPrefs.selectedAnimal = name;
        Application.LoadLevel(1);
    }

    public void OnBackButtonClick()
    {
        Hide();
        Agent.Instance().ShowCustom();
    }
}
