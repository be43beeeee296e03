/*
 * Runs one play session. Start prepares the scene for the mode chosen in the menu
 * (UserPrefs.mode). AddKillNum and PlayerDead decide the outcome, and ShowGameOver shows it and
 * freezes time. WildPlay and Adventure start with timeScale 0 behind a free-view or level-info
 * panel, which the "Start", "WatchVideo" or "Continue" buttons dismiss. Battle starts running,
 * with three enemies of the selected animal placed around the player. OnButtonClick handles pause,
 * resume, replay, menu and next-level navigation, and restores timeScale to 1 before it loads a
 * scene.
 */
using UnityEngine;
using MyTools;

public class GameManager:MonoSingleton<GameManager> {
    /// <summary>
    /// None is the pre-play state behind the start panels; "Continue", "Start" and SetExtraRate
    /// move it to Running. On leaving, it also decides whether a pass-level ad is shown.
    /// </summary>
    public enum GameState {
        Pause,
        Running,
        None
    }

    public enum GameOverType {
        GameOver,
        AdventrueComplete,
        AdventureFailure,
        YouWin,
        YouLost,
        None
    }

    GameState gamestate;
    GameOverType overtype;

    public GameObject Player;

    /// <summary>
    /// Seconds between the deciding event and ShowGameOver. Invoke counts them in scaled time.
    /// </summary>
    public float delay;

    /// <summary>
    /// Counts down the three battle enemies spawned in Start. When AddKillNum brings it to zero,
    /// the player has won.
    /// </summary>
    int enemiesLeft = 3;

    public GameObject miniMap;

    void Awake() {
        Application.targetFrameRate = 40;
    }

    void Start() {
        // Reset to the base multiplier in each scene; SetExtraRate raises it to 1.2 after the
        // video callback.
        UserPrefs.extraRate = 1;

        miniMap.SetActive(false);

        MonoSingleton<SoundManager>.Instance().InitMusicAndSoundVolumn();

        if (UserPrefs.mode == MainMenu.Mode.WildPlay) {
            // Invoke runs on scaled time, and timeScale is set to 0 just below, so ShowUI fires
            // only about a second after play resumes.
            Invoke("ShowUI",1f);
            gamestate = GameState.None;
            Time.timeScale = 0f;

            UIReferenceManager.Instance().ShowFreeView(true);
        }
        else if (UserPrefs.mode == MainMenu.Mode.Adventure) {

            Invoke("ShowUI",1f);
            Time.timeScale = 0;

            // The HUD stays hidden behind the level-info tips until "Continue" resumes time and
            // shows it.
            UIReferenceManager.Instance().HideHud();

            gamestate = GameState.None;
            ShowTipsUI();
            UIReferenceManager.Instance().HideButton("Quest");
        }
        else if (UserPrefs.mode == MainMenu.Mode.Battle) {
            gamestate = GameState.Running;
            ShowUI();
            Player.transform.position = new Vector3(387,4,380);
            // The selected animal's name, with "long" removed, must parse as an integer: "long3"
            // gives 3, and any other text throws here.
            int index = int.Parse(UserPrefs.selectedAnimal.Replace("long",string.Empty));
            InitBattleEnemy(new Vector3(0,0,40),index);
            InitBattleEnemy(new Vector3(-40,0,40),index);
            InitBattleEnemy(new Vector3(40,0,40),index);
            UIReferenceManager.Instance().HideButton("Quest");
        }

        // Also scheduled on scaled time, so in the paused modes the map target is set only once
        // time runs again.
        Invoke("SetTargetOnMap", 0.5f);

    }

    void InitBattleEnemy(Vector3 pos,int index) {
        GameObject go = Instantiate(ResourceManager.Instance().Load<GameObject>("Prefabs/"+UserPrefs.selectedAnimal),Player.transform.position+pos,Quaternion.identity) as GameObject;
        go.GetComponent<CTRL.Charactor>().isAttacked = true;
        // Rounds CurrentLevel down to its block of five, then adds the animal index plus one.
        // CurrentLevel 7 and index 3 give (7-1)/5*5 + 3 + 1 = 9.
        go.GetComponent<CTRL.Charactor>().SetLevel((UserPrefs.CurrentLevel-1)/5 * 5+index + 1);
        SetTargetInMap.Instance().killOrEatObjects.Add(go);
    }

    void SetTargetOnMap() {
        if (UserPrefs.mode == MainMenu.Mode.WildPlay) {
            SetTargetInMap.Instance().SetQuestTargetOnMap();
        }
        else if (UserPrefs.mode == MainMenu.Mode.Adventure) {
            SetTargetInMap.Instance().SetTargetOnMap(UserPrefs.selectedLevel.targetname);
        }
        else if (UserPrefs.mode == MainMenu.Mode.Battle) {
            SetTargetInMap.Instance().SetTargetOnMap(UserPrefs.selectedAnimal);
        }
    }

    public void ShowTipsUI() {

        UIReferenceManager.Instance().levelInfo.Show();
    }

    public void ShowUI() {
        miniMap.SetActive(true);
        UIReferenceManager.Instance().gameObject.SetActive(true);

        // The power-attack tutorial starts only in WildPlay, once the menu tutorial is finished
        // and while the power-attack tutorial is not.
        if (UserPrefs.mode == MainMenu.Mode.WildPlay && UserPrefs.isMenuTutorialFinished && !UserPrefs.isPowerAttackFinished) {
            OtherTutorials.Instance().OnStartTutorial(OtherTutorials.TutorialType.PowerAttack);
        }

    }

    /// <summary>
    /// Counts the kill in the global total and in the first kill_num_array entry whose name occurs
    /// in enemyname. It then checks the mode's goal: in Adventure each matching kill lowers the
    /// level's remaining count, and in Battle it lowers enemiesLeft. When either reaches zero, the
    /// result screen is scheduled after delay seconds.
    /// </summary>
    public void AddKillNum(string enemyname) {

        UserPrefs.kills_num++;

        for (int i = 0; i < UserPrefs.kill_num_array.Length; i++) {
            if (enemyname.Contains(UserPrefs.kill_num_array[i].name)) {
                UserPrefs.kill_num_array[i].num++;
                break;
            }
        }

        if (UserPrefs.mode == MainMenu.Mode.Adventure) {
            if (enemyname.Contains(UserPrefs.selectedLevel.targetname)) {
                UserPrefs.selectedLevel.num--;
                if (UserPrefs.selectedLevel.num <= 0) {
                    overtype = GameOverType.AdventrueComplete;
                    Invoke("ShowGameOver",delay);
                }

            }

        }else if (UserPrefs.mode == MainMenu.Mode.Battle) {
            if (enemyname.Contains(UserPrefs.selectedAnimal)) {
                enemiesLeft--;
                if (enemiesLeft <= 0) {
                    overtype = GameOverType.YouWin;
                    Invoke("ShowGameOver",delay);
                }
            }
        }
    }
    /// <summary>
    /// Called through Invoke once overtype has been set.
    /// </summary>
    public void ShowGameOver() {
        UIReferenceManager.Instance().HideHud();

        UIReferenceManager.Instance().OverInfo.ShowGameOver(overtype);

        // Clearing the highest unlocked level in Adventure unlocks the next one and saves it under
        // "maxlevel".
        if (UserPrefs.mode == MainMenu.Mode.Adventure && UserPrefs.selectedLevelIndex == UserPrefs.maxlevel && overtype == GameOverType.AdventrueComplete) {
            UserPrefs.maxlevel += 1;
            Singleton<SaveManager>.Instance().SetInt("maxlevel",UserPrefs.maxlevel);
        }

        ResourceManager.Instance().ClearBuffer();

        // Time stays frozen behind the result panel until a navigation button sets timeScale back
        // to 1.
        Time.timeScale = 0;

    }

    /// <summary>
    /// Dispatches every in-game button by its string ID. Null or empty IDs are ignored before the
    /// click sound plays; unknown IDs only play the sound.
    /// </summary>
    public void OnButtonClick(string ButtonID) {

        if (string.IsNullOrEmpty(ButtonID))
            return;

        MonoSingleton<SoundManager>.Instance().playGameEffectSound("Click");

        switch (ButtonID) {
            case "Map":
            UIReferenceManager.Instance().ToggleMap();
            break;

            case "Pause": {
                gamestate = GameState.Pause;
                UIReferenceManager.Instance().HideHud();
                UIReferenceManager.Instance().ShowPausePnl(true);
                Agent.Instance().ShowPauseAD();

                UIReferenceManager.Instance().HideMap();
                Time.timeScale = 0;
                break;
             }

            case "MainMenu": {

                    // timeScale is global and survives a scene load, so it must be restored before
                    // leaving; otherwise the next scene would start frozen.
                    Time.timeScale = 1;
                // No pass-level ad is shown while the session is still in the pre-play None state.
                if (gamestate != GameState.None) {
                    Agent.Instance().ShowPassLevelAD();
                }

                Application.LoadLevel(0);
            }
            break;
            case "RePlay": {
                Time.timeScale = 1;
                Application.LoadLevel(1);
                if (gamestate != GameState.None) {
                    Agent.Instance().ShowPassLevelAD();
                }
                else {
                    gamestate = GameState.None;
                }
                break;
            }
            case "Continue": {

                Time.timeScale = 1;
                // "Continue" serves both the pause panel and the level-info tips, and gamestate
                // decides which one is closed.
                if (gamestate == GameState.Pause) {
                    UIReferenceManager.Instance().ShowPausePnl(false);

                    gamestate = GameState.Running;
                } else if (gamestate == GameState.None) {
                    UIReferenceManager.Instance().levelInfo.Hide();
                    gamestate = GameState.Running;
                }

                UIReferenceManager.Instance().ShowHud();
                break;
            }
            case "NextLevel": {       
                Time.timeScale = 1;
                Agent.Instance().ShowPassLevelAD();
                NextLevel();
                break;
            }
            case "Upgrade": {
                    Time.timeScale = 1;
                    UserPrefs.isUpgrade = true;
                    Agent.Instance().ShowPassLevelAD();
                    Application.LoadLevel(0);
                    break;
             }
            case "Quest": {

                UIReferenceManager.Instance().ShowQuest();
                break;
            }
            case "WatchVideo": {
                    // SetExtraRate is passed as the callback; it resumes play with the raised
                    // rate.
                    Agent.Instance().ShowFreeView(SetExtraRate);

                    break;
             }
            case "Start": {
                    Time.timeScale = 1;
                    Destroy(UIReferenceManager.Instance().FreeView,.1f);

                    gamestate = GameState.Running;
                    break;
             }
        }
    }

    /// <summary>
    /// Called back by Agent.ShowFreeView. It does what the "Start" button does and also raises
    /// extraRate to 1.2.
    /// </summary>
    public void SetExtraRate(int icon) {
        Time.timeScale = 1;
        Destroy(UIReferenceManager.Instance().FreeView,.1f);
        UserPrefs.extraRate = 1.2f;
        gamestate = GameState.Running;
        Debug.Log(UserPrefs.extraRate);
    }

    void NextLevel() {
        // When selectedLevelIndex is already at or past the number of levels, it returns to the
        // menu scene instead of advancing.
        if (UserPrefs.selectedLevelIndex >= Constants.Instance().levels.Length) {
            Application.LoadLevel(0);
            return;
        }
        UserPrefs.selectedLevelIndex++;
        gamestate = GameState.None;
        Application.LoadLevel(1);
    }

    /// <summary>
    /// The same lock rule as ControllerUI's per-frame update: the button is unlocked only while
    /// PowerAttack charges remain.
    /// </summary>
    public void SpecialAttackButtons() {
        if (UserPrefs.PowerAttack > 0) {
            UIReferenceManager.Instance().UnLockButton("PowerAttack");
        }else {
            UIReferenceManager.Instance().LockButton("PowerAttack");
        }
    }
    /// <summary>
    /// Maps the current mode to its loss result and schedules the result screen after delay
    /// seconds. Mode.None leaves overtype unchanged.
    /// </summary>
    public void PlayerDead() {

        switch (UserPrefs.mode) {
            case MainMenu.Mode.WildPlay:
            overtype = GameOverType.GameOver;
            break;
            case MainMenu.Mode.Adventure:
            overtype = GameOverType.AdventureFailure;
            break;
            case MainMenu.Mode.Battle:
            overtype = GameOverType.YouLost;
            break;
        }

        Invoke("ShowGameOver", delay);
    }

}
