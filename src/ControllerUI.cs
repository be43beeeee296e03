/*
 * Forwards on-screen button presses to the Controller on the object tagged "Player", finding that
 * object again by tag on each press. Every frame it also sets the power-attack button's count
 * label from UserPrefs.PowerAttack and locks or unlocks the button to match. Start has to run
 * before Update so that the label Text is cached.
 */
using UnityEngine;
using System.Collections;
using CTRL;
using UnityEngine.UI;

public class ControllerUI : MonoBehaviour {

    Text text;
    GameObject ActivePlayerGameObject;
    /// <summary>
    /// Guards OnLockButtonPress: it is true from the first tap until ShowBuypopup finishes, so taps
    /// in between start no second popup.
    /// </summary>
    bool isClicked;

    public void AttackButton() {
        setActivePlayer();
        if (ActivePlayerGameObject != null) {
            ActivePlayerGameObject.GetComponent<Controller>().AttackButtonPress();
        } else {
            setActivePlayer();
        }
    }

    public void onButtonPress(string source) {
        setActivePlayer();
        if (ActivePlayerGameObject != null) {
            ActivePlayerGameObject.GetComponent<Controller>().UIButtonPress(source);
        } else {
            setActivePlayer();
        }
    }

    public void OnLockButtonPress(string ID) {
        if (!isClicked) {
            isClicked = true;
            StartCoroutine(ShowBuypopup(ID));
        }
    }

    public void setActivePlayer() {
        ActivePlayerGameObject = GameObject.FindWithTag("Player");
    }

    IEnumerator ShowBuypopup(string ID) {
        // Any popup already open is removed after half a second, before the new one is built, so
        // two never show at once.
        if (GameObject.FindWithTag("PopUp") != null) {
            yield return new WaitForSeconds(0.5f);
            Destroy(GameObject.FindWithTag("PopUp"));
        }
        yield return new WaitForSeconds(0.5f);
        GameObject go = UIReferenceManager.Instance().Instantiate("UI/Buy");

        // IDs that contain "Power" open the popup in power-attack purchase mode.
        if (ID.Contains("Power")) {
            go.GetComponent<PopUp>().BuyPowerAttack = true;
        }

        isClicked = false;
    }
    void Start() {
        ActivePlayerGameObject = GameObject.FindWithTag("Player");
        text = UIReferenceManager.Instance().GetButtonReferance("PowerAttack").GetComponentInChildren<Text>();
    }

    void Update() {
        if (UserPrefs.PowerAttack > 0) {
            text.text = UserPrefs.PowerAttack.ToString();
            UIReferenceManager.Instance().UnLockButton("PowerAttack");
        } else {
            text.text = string.Empty;
            UIReferenceManager.Instance().LockButton("PowerAttack");
        }
    }


}
