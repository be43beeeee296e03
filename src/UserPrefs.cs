/*
 * Holds the player's progress and settings in static fields shared across scenes and moves them to
 * and from PlayerPrefs through SaveManager. Load reads each key with the field's current value as
 * default, so missing keys leave fields unchanged; Save writes them back and flushes, and the one
 * persistent instance calls it again on quit. The Cal methods derive stats from CurrentLevel and
 * the upgrade levels, and SaveXp, SaveQuest and SavePowerButtonsStats write subsets without
 * flushing.
 */
using UnityEngine;

public class UserPrefs : MonoBehaviour
{
    /// <summary>
    /// One-based player level, read by the Cal formulas and by Spawner's level bands.
    /// </summary>
    public static int CurrentLevel = 1;
    public static int CurrentLevelXP = 0;
    /// <summary>
    /// Starts at 30, the value CalXpRequiredForLevel gives for level 1.
    /// </summary>
    public static int CurrentMaxXP = 30;
    
    public static bool OnGameStart = true;
    public static bool FirstTimeGameRun = true;

    public static int day = 0;

    public static bool isMenuTutorialFinished = false;
    public static bool isTutorialFinished = false;
    public static bool isPowerAttackFinished = false;
    public static bool isNeedDrinkFinished = false;
    public static bool isDrinkFinished = false;
    public static bool isMusic = false;
    public static bool isSound = false;

    public static int PowerAttack = 2;
    
    public static int QuestCompleted = 0;

    public static string QuestData = string.Empty;

    /// <summary>
    /// Private; only Load and Save touch it.
    /// </summary>
    static string playerRecord = string.Empty;

    public static float sound_volume = 1;
    public static float music_volume = 1;

    public static int total_meat_num = 0;
    public static int kills_num = 0;
    public static int hp_level = 0;
    public static int power_level = 0;
    public static int speed_level = 0;

    /// <summary>
    /// One-based highest unlocked level; AdventureUI marks entry maxlevel - 1 as current and
    /// earlier ones as passed.
    /// </summary>
    public static int maxlevel = 1;
    /// <summary>
    /// One entry per enemy kind, built by the first Load; Save skips it while it is still null.
    /// </summary>
    public static Kill[] kill_num_array;
    public static MainMenu.Mode mode = MainMenu.Mode.WildPlay;

    /// <summary>
    /// One-based; AdventureUI reads levels[selectedLevelIndex - 1].
    /// </summary>
    public static int selectedLevelIndex;
    public static Level selectedLevel;

    public static string selectedAnimal;

    void Awake()
    {
        // A copy whose Awake runs while another exists destroys itself, so only one object stays
        // to save on quit.
        if(FindObjectsOfType<UserPrefs>().Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad (gameObject);
        }
    }

    /// <summary>
    /// The persistent object writes the whole record when the application quits.
    /// </summary>
    void OnApplicationQuit()
    {
        Save();
    }

    public static float extraRate = 1;
    public static bool isUpgrade = false;
    
    public static float CalHealth()
    {
        // CurrentLevel 3 with hp_level 2 gives 9 + 30 + 300 + 100 = 439.
        return Mathf.Pow(CurrentLevel, 2) + 10 * CurrentLevel + 300 + 50 * hp_level;
    }
    
    public static int CalDamage()
    {
        // CurrentLevel 3 with power_level 1 gives 15 + 10 + 5 = 30.
        return 5 * CurrentLevel + 10 + 5 * power_level;
    }
    
    public static float CalSpeed()
    {
        // Depends only on upgrades: speed_level 2 gives 0.6, whatever the level.
        return 0.3f * speed_level;
    }
    
    public static int CalThirst()
    {
        // Thirst, hunger and stamina share one formula: level 1 gives 110, level 5 gives 150.
        return 10 * CurrentLevel + 100;
    }
    
    public static int CalHunger()
    {
        return 10 * CurrentLevel + 100;
    }
    
    public static int CalStamina()
    {
        return 10 * CurrentLevel + 100;
    }
    
    public static int CalXpRequiredForLevel()
    {
        // Level 1 needs 5 + 5 + 20 = 30; level 2 needs 20 + 10 + 20 = 50.
        return 5 * CurrentLevel*CurrentLevel + 5 * CurrentLevel + 20;
    }
    
    public static void Load ()
    {
        CurrentLevel = SaveManager.Instance().GetInt("CurrentLevel",CurrentLevel);
        CurrentLevelXP = SaveManager.Instance().GetInt("CurrentLevelXP",CurrentLevelXP);
        CurrentMaxXP = SaveManager.Instance().GetInt("CurrentMaxXP",CurrentMaxXP);
        FirstTimeGameRun = SaveManager.Instance().GetBool("FirstTimeGameRun",FirstTimeGameRun);
        day = SaveManager.Instance().GetInt("day", day);
        
        // playerRecord is overwritten with the empty string in Save, so "PlayerRecord" always ends
        // up empty.
        playerRecord = SaveManager.Instance().GetString("PlayerRecord" , playerRecord);

        PowerAttack = SaveManager.Instance().GetInt("PowerAttack" , PowerAttack);
        QuestData = SaveManager.Instance().GetString("QuestData" , QuestData);

        isMenuTutorialFinished = SaveManager.Instance().GetBool("isMenuTutorialFinished" , isMenuTutorialFinished);
        isTutorialFinished = SaveManager.Instance().GetBool("isTutorialFinished" , isTutorialFinished);
        isPowerAttackFinished = SaveManager.Instance().GetBool("isPowerAttackFinished" , isPowerAttackFinished);
        isNeedDrinkFinished = SaveManager.Instance().GetBool("isNeedDrinkFinished" , isNeedDrinkFinished);
        isDrinkFinished = SaveManager.Instance().GetBool("isDrinkFinished" , isDrinkFinished);
        isSound = SaveManager.Instance().GetBool("isSound" , isSound);
        isMusic = SaveManager.Instance().GetBool("isMusic" , isMusic);
        QuestCompleted = SaveManager.Instance().GetInt("QuestCompleted", QuestCompleted);

        sound_volume = SaveManager.Instance().GetFloat("sound_volume" , sound_volume);
        music_volume = SaveManager.Instance().GetFloat("music_volume" , music_volume);

        total_meat_num = SaveManager.Instance().GetInt("total_meat_num", total_meat_num);
        kills_num = SaveManager.Instance().GetInt("kills_num", kills_num);
        
        hp_level = SaveManager.Instance().GetInt("hp_level", hp_level);
        power_level = SaveManager.Instance().GetInt("power_level", power_level);
        speed_level = SaveManager.Instance().GetInt("speed_level", speed_level);

        maxlevel = SaveManager.Instance().GetInt("maxlevel", maxlevel);

        // Built only once per run, so a later Load leaves in-memory kill counts alone; each kind's
        // count sits under its name as key, defaulting to 0, and Constants must already hold at
        // least enemyKinds names.
        if (kill_num_array == null)
        {
            kill_num_array = new Kill[Constants.Instance().enemyKinds];
            
            for (int i = 0; i < kill_num_array.Length; i++)
            {
                kill_num_array[i] = new Kill();
                kill_num_array[i].name = Constants.Instance().objectsname[i].name;
                kill_num_array[i].num = SaveManager.Instance().GetInt(kill_num_array[i].name, 0);
            }
        }
    }
    
    public static void Save ()
    {
        playerRecord = string.Empty;
        
        
        SaveManager.Instance().SetInt("CurrentLevel",CurrentLevel);
        SaveManager.Instance().SetInt("CurrentLevelXP",CurrentLevelXP);
        SaveManager.Instance().SetInt("CurrentMaxXP",CurrentMaxXP);
        SaveManager.Instance().SetBool("FirstTimeGameRun",FirstTimeGameRun);
        SaveManager.Instance().SetInt("day", day);

        SaveManager.Instance().SetString("QuestData" , QuestData);
        SaveManager.Instance().SetInt("QuestCompleted", QuestCompleted);
        
        SaveManager.Instance().SetString("PlayerRecord" , playerRecord);

        SaveManager.Instance().SetBool("isMenuTutorialFinished" , isMenuTutorialFinished);
        SaveManager.Instance().SetBool("isTutorialFinished" , isTutorialFinished);
        SaveManager.Instance().SetBool("isPowerAttackFinished" , isPowerAttackFinished);
        SaveManager.Instance().SetBool("isNeedDrinkFinished" , isNeedDrinkFinished);
        SaveManager.Instance().SetBool("isDrinkFinished" , isDrinkFinished);
        SaveManager.Instance().SetBool("isSound" , isSound);
        SaveManager.Instance().SetBool("isMusic" , isMusic);

        SaveManager.Instance().SetInt("PowerAttack" , PowerAttack);

        // "FirsTimeGameRun" is a different key from "FirstTimeGameRun" written above; the first
        // Save sets it true and nothing here clears it.
        if (!SaveManager.Instance().GetBool("FirsTimeGameRun" , false))
        {
            SaveManager.Instance().SetBool("FirsTimeGameRun" , true);
        }

        SaveManager.Instance().SetFloat("sound_volume" , sound_volume);
        SaveManager.Instance().SetFloat("music_volume" , music_volume);

        SaveManager.Instance().SetInt("total_meat_num", total_meat_num);
        SaveManager.Instance().SetInt("kills_num", kills_num);
        
        SaveManager.Instance().SetInt("hp_level", hp_level);
        SaveManager.Instance().SetInt("power_level", power_level);
        SaveManager.Instance().SetInt("speed_level", speed_level);

        SaveManager.Instance().SetInt("maxlevel", maxlevel);

        // Still null if Load never ran, and then no kill counts are written.
        if (kill_num_array != null)
        {
            for (int i = 0; i < kill_num_array.Length; i++)
            {
                SaveManager.Instance().SetInt(kill_num_array[i].name, kill_num_array[i].num);
            }
        }
        // Flushes every staged write, including those left by SaveXp and the other partial savers.
        SaveManager.Instance().Save();
    }
    
    public static void SavePowerButtonsStats()
    {
        // Stages the value only; the next Save flushes it.
        SaveManager.Instance().SetInt("PowerAttack" , PowerAttack);
    }
    
    public static void SaveQuest()
    {
        SaveManager.Instance().SetString("QuestData" , QuestData);
    }
    
    
    public static void SaveXp()
    {
        // Stores the three XP fields without a flush.
        SaveManager.Instance().SetInt("CurrentLevel",CurrentLevel);
        SaveManager.Instance().SetInt("CurrentLevelXP",CurrentLevelXP);
        SaveManager.Instance().SetInt("CurrentMaxXP",CurrentMaxXP);
    }
}
