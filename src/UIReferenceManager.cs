/*
 * Singleton that holds scene UI references and shows, hides, locks or creates them on request.
 * Buttons and HUDs are found by substring match on their GameObject names. HUDs are hidden by
 * fading their CanvasGroup rather than deactivating them, so they stay active and can be found
 * again. Opening the map or quest panel turns off camera touch control, and closing it turns touch
 * back on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MyTools;

public class UIReferenceManager : MonoSingleton<UIReferenceManager>{
	public Image[] Buttons;
	public GameObject[] Huds;
	public Image Sprint;
	public Image Sprint_Up;
	public GameObject Map;
	public GameObject LevelMgr;
	public GameObject PausePnl;
	public GameOverInfo OverInfo;
	public TipLevelInfo levelInfo;
	public GameObject QuestPnl;
	public GameObject ingamehud;
	public GameObject FreeView;

	void Start(){
		// The manager deactivates its own GameObject at startup, but its public methods can still
		// be called afterwards.
		this.gameObject.SetActive(false);
	}

	public void ShowPausePnl(bool isshow){
		if(isshow){
			// ignoreTimeScale lets the tween run while time is stopped. Shown slides the panel to
			// zero, and hidden slides it to 2.5 units up.
			TweenPosition.Begin (PausePnl,0.5f,Vector3.zero,true).ignoreTimeScale = true;
		}else{
			TweenPosition.Begin (PausePnl,0.5f,new Vector3(0,2.5f,0),true).ignoreTimeScale = true;
		}
	}

	public void ShowFreeView(bool isshow){
		FreeView.SetActive (isshow);
	}

	public void ToggleMap(){
		// Closing the map turns camera touch back on. Opening it turns touch off so drags don't
		// move the camera underneath.
		if(Map.activeInHierarchy){
			Camera.main.GetComponent<TouchCamera> ().TouchActive ();
			Map.SetActive(false);
		}else{
			Camera.main.GetComponent<TouchCamera> ().TouchDeactive ();
			Map.SetActive(true);
		}
	}

	public void HideMap(){
		if (Map.activeInHierarchy) {
			Camera.main.GetComponent<TouchCamera> ().TouchActive ();
			Map.SetActive (false);
		}
	}

	public void ShowQuest(){
		if(QuestPnl.activeInHierarchy){
			Camera.main.GetComponent<TouchCamera> ().TouchActive ();
			QuestPnl.SetActive(false);
		}else{
			Camera.main.GetComponent<TouchCamera> ().TouchDeactive ();
			QuestPnl.SetActive(true);
		}
	}

	public void ChangeSprintSprite(bool isup){
		Sprint.gameObject.SetActive (!isup);
		Sprint_Up.gameObject.SetActive (isup);
	}

	public GameObject GetButtonReferance(string ButtonName){
		foreach(Image im in Buttons){
			// Contains matches substrings, so "Jump" also matches "JumpBig". The first match in
			// array order wins, and null is returned if nothing matches.
			if(im.gameObject.name.Contains(ButtonName)){
				return im.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Hides all Buttons
	/// </summary>
	public void HideAllButtons(){

		foreach(Image im in Buttons){
			im.gameObject.SetActive(false);
		}
	}

	public void HideButton(string ButtonName){

		foreach(Image im in Buttons){
			if(im.gameObject.name.Contains(ButtonName)){
				im.gameObject.SetActive(false);
				return;
			}
		}

		return;

	}

	public void HideHud(){
		foreach(GameObject go in Huds){
			// Alpha 0 and non-interactable hide the HUD but keep it active. Each HUD must carry a
			// CanvasGroup.
			go.gameObject.GetComponent<CanvasGroup>().alpha = 0;
			go.gameObject.GetComponent<CanvasGroup>().interactable = false;
		}
	}

	public void HideSpecificHud(string value){

		foreach(GameObject go in Huds){
			// Unlike the button lookups, every HUD whose name contains the value is affected, not
			// just the first.
			if(go.name.Contains(value)){
				go.gameObject.GetComponent<CanvasGroup>().alpha = 0;
				go.gameObject.GetComponent<CanvasGroup>().interactable = false;
			}
		}
	}

	public void LockButton(string ButtonName){
		
		foreach(Image im in Buttons){
			if(im.gameObject.name.Contains(ButtonName)){
				im.gameObject.GetComponent<Button>().interactable = false;
				// The button needs a Button component and a direct child named "Lock".
				im.gameObject.transform.FindChild("Lock").gameObject.SetActive(true);
				return;
			}
		}
		
		return;
		
	}

	/// <summary>
	/// Shows all Buttons
	/// </summary>
	public void ShowAllButtons(){
		foreach(Image im in Buttons){
			im.gameObject.SetActive(true);
		}

	}


	public void ShowButton(string ButtonName){

		foreach(Image im in Buttons){
			if(im.gameObject.name.Contains(ButtonName)){
				im.gameObject.SetActive(true);
				return;
			}
		}

		return;

	}

	public void ShowHud(){
		for (int i = 0; i < Huds.Length; i++) {
			Huds [i].gameObject.GetComponent<CanvasGroup> ().alpha = 1;
			Huds [i].gameObject.GetComponent<CanvasGroup> ().interactable = true;
		}
		// Showing the HUD also restarts time at normal speed.
		Time.timeScale = 1;
	}

	public GameObject GetHud(string id){
		for (int i = 0; i < Huds.Length; i++) {
			if (Huds [i].gameObject.name.Contains (id)) {
				return Huds [i].gameObject;
			}
		}
		return null;
	}

	public void ShowSpecificHud(string value){
		foreach(GameObject go in Huds){
			if(go.name.Contains(value)){
				go.gameObject.GetComponent<CanvasGroup>().alpha = 1;
				go.gameObject.GetComponent<CanvasGroup>().interactable = true;
			}
		}
	}




	public void UnLockButton(string ButtonName){
		
		foreach(Image im in Buttons){
			if(im.gameObject.name.Contains(ButtonName)){
				im.gameObject.GetComponent<Button>().interactable = true;
				im.gameObject.transform.FindChild("Lock").gameObject.SetActive(false);
				return;
			}
		}
		
		return;
	}


	/// <summary>
	/// 实例化创建UI
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	public GameObject Instantiate(string path){
		// The prefab is loaded through ResourceManager and placed under the in-game HUD. Scale is
		// then reset to one to undo scaling from the reparent, and the object is moved to last
		// sibling so it draws above the other children.
		GameObject go = GameObject.Instantiate (ResourceManager.Instance().Load<GameObject> (path));
		go.transform.SetParent (ingamehud.transform);
		go.transform.localScale = Vector3.one;	
		go.transform.SetAsLastSibling ();
		return go;
	}
}
