/*
 * Leads the player through tutorial steps in WildPlay mode, hiding the listed objects and
 * switching off the Player-tagged stats system until the end. Each Next click exits the current
 * step and enters the following one with a blink of its images. After the last step the flag is
 * saved, the hidden objects return and the power-attack tutorial starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CTRL;

public class Tutorials : MonoBehaviour
{
    public GameObject[] hide;
    public TutorialInfo[] tutorials;
    public int index;

    void Start()
    {
        // Runs only once, in WildPlay mode. Otherwise the object removes itself and Init never hides
        // anything.
        if (UserPrefs.mode != MainMenu.Mode.WildPlay || UserPrefs.isMenuTutorialFinished == true)
        {
            Destroy(gameObject);
            return;
        }

        Init();
    }

    void Init()
    {
        for (int i = 0; i < hide.Length; i++)
        {
            hide[i].SetActive(false);
        }

        // This needs an object tagged Player with a PlayerStatsSystem, and the flag stays false
        // until the last step is passed.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatsSystem>().isActivePlayer = false;

        index = 0;
        tutorials[index].OnEnter();
        StartCoroutine(tutorials[index].OnShowing());
    }

    public void OnNextClick()
    {
        tutorials[index].OnExit();
        index++;
        // With three steps, the third click moves index to 3, which ends the run instead of
        // reading past the array.
        if (index >= tutorials.Length)
        {
            UserPrefs.isMenuTutorialFinished = true;
            SaveManager.Instance().SetBool("isMenuTutorialFinished", UserPrefs.isMenuTutorialFinished);
            for (int i = 0; i < hide.Length; i++)
            {
                hide[i].SetActive(true);
            }
            transform.GetChild(0).gameObject.SetActive(false);
            // The first child is hidden at once but destroyed a second later.
            Destroy(transform.GetChild(0).gameObject, 1f);
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatsSystem>().isActivePlayer = true;
            OtherTutorials.Instance().OnStartTutorial(OtherTutorials.TutorialType.PowerAttack);
            return;
        }

        tutorials[index].OnEnter();
        StartCoroutine(tutorials[index].OnShowing());
    }

    [System.Serializable]
    public class TutorialInfo
    {
        public GameObject describeObject;
        public GameObject[] images;
        public GameObject show;

        public void OnExit()
        {
            describeObject.SetActive(false);
            if (show != null)
            {
                // OnExit destroys the show object, so re-entering this step finds it null and
                // skips it.
                Destroy(show);
            }
        }

        public void OnEnter()
        {
            describeObject.SetActive(true);
            if (show != null)
            {
                show.SetActive(true);
            }
        }

        public IEnumerator OnShowing()
        {
            // The images appear, vanish after half a second, then reappear half a second later and
            // stay on.
            ShowImages(true);
            yield return new WaitForSeconds(.5f);
            ShowImages(false);
            yield return new WaitForSeconds(.5f);
            ShowImages(true);
        }

        void ShowImages(bool show)
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].SetActive(show);
            }
        }
    }


}
