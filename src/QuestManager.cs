using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class QuestManager : MyTools.MonoSingleton<QuestManager> {
       
	private LevelManager levelManager;   // To the players current level
	public QuestStats stats; // To the quest stats

    private int times;  //how many quest was complete
    private int exps;   // total exps of quests complete

	public List<Quests.Quest> threequests = new List<Quests.Quest>(); // the three quests
    List<int> indexs = new List<int>();
	// Get level manager and the stats
	void Awake()
	{
		levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
        if (stats == null)
        {
            stats = FindObjectOfType<QuestStats>();
        }
	}

	// Reset the counters and load the quests on start
	void Start ()
	{
        times = 0;  
        exps = 0;   
        GetQuest();
	}

    /// <summary>
    /// Check if player complete one of the quests
    /// </summary>
    /// <param name="type">quest type animal or object</param>
    /// <param name="name">quest object name</param>
    /// <param name="num">according the quest type how many objects destroy</param>
    public void QuestCheck(Quests.QuestType type, string name, int num = 1)
	{
        // Quest progress only counts in free mode; other modes leave the quests untouched.
        if (UserPrefs.mode != MainMenu.Mode.WildPlay)
        {
            return;
        }
		// Walks backwards because ResetQuest removes index i and appends the replacement at the
		// end, so later entries shift down.
		for(int i = threequests.Count-1 ; i >= 0 ; i--)
		{
           
            // Contains matching lets instance names such as a clone suffix still count; one event
            // can advance several quests that match.
            if (threequests [i].type.Equals(type) && name.Contains(threequests[i].ObjectName))
			{
				threequests [i].NumberOfObject -= num;

                // A count driven below zero by a large num still completes the quest once.
                if (threequests[i].NumberOfObject<=0)
				{
                    // times counts completions waiting on a reward coroutine, so several finished
                    // in one frame share one popup.
                    times++;
					StartCoroutine(GetQuestCompletePrize(threequests[i].Exp));  
					ResetQuest(i);
                    // Counted here, so a second completion in this check takes the next fixed quest.
                    UserPrefs.QuestCompleted++;
                    MyTools.MonoSingleton<SetTargetInMap>.Instance().SetQuestTargetOnMap();
				}
				stats.UpdateTast();
                SaveQuest();
            }
		}
	}

    /// <summary>
    /// Get quest complete prize
    /// </summary>
    /// <returns></returns>
    IEnumerator GetQuestCompletePrize(int exp)  
    {
        // Any existing popup is removed first, and the coroutine waits one frame so the destroy
        // takes effect before a new one is made.
        GameObject value = null;
        //if have popup prize remove
        if (GameObject.FindWithTag("PopUp") != null)
            Destroy(GameObject.FindWithTag("PopUp"));
        //wait for one frame
        yield return null;
        //add exp
        exps += exp;
        //if only complete one quest
        if (times == 1)
        {
            //create popu and update exp
            value = MyTools.MonoSingleton<UIReferenceManager>.Instance().Instantiate("UI/Quest Complete");
            MyTools.Singleton<SaveManager>.Instance().SetInt("QuestCompleted", UserPrefs.QuestCompleted);
            MyTools.MonoSingleton<SoundManager>.Instance().playGameEffectSound("QuestComplete");
            value.GetComponent<PopUp>().Value = exps;
            levelManager.IncreaseInXp(exps);
            times = 0;
            exps = 0;
        }
        else
        {
            times--;

        }
    }

    /// <summary>
    /// save quest info
    /// </summary>
    public void SaveQuest()
    {
        // Save format is three JSON quests joined by '|'; GetQuest splits on the same character,
        // so three quests must exist here.
        UserPrefs.QuestData = JsonMapper.ToJson(threequests[0]) + "|" + JsonMapper.ToJson(threequests[1]) + "|" + JsonMapper.ToJson(threequests[2]);
        MyTools.Singleton<SaveManager>.Instance().SetInt("Index1", indexs[0]);
        MyTools.Singleton<SaveManager>.Instance().SetInt("Index2", indexs[1]);
        MyTools.Singleton<SaveManager>.Instance().SetInt("Index3", indexs[2]);
        UserPrefs.SaveQuest();
    }
    

    /// <summary>
    /// Get Quest 
    /// </summary>
    public void GetQuest()
    {
        // An empty save means a first run: seed from the first three fixed quests and mark the
        // random indexes as unused with -1.
        if (UserPrefs.QuestData.Equals(string.Empty))
        {
            for (int i = 0; i < 3; i++)
            {
                Quests.Quest q = new Quests.Quest(MyTools.MonoSingleton<Quests>.Instance().quests[i]);
                threequests.Add(q);
                q = null;
            }

            indexs.Add(-1);
            indexs.Add(-1);
            indexs.Add(-1);
            SaveQuest();
            return;
        }
        
        string[] jsons = UserPrefs.QuestData.Split('|');
        for (int i = 0; i < jsons.Length; i++)
        {
            Quests.Quest q = new Quests.Quest(JsonMapper.ToObject<Quests.Quest>(jsons[i]));

            threequests.Add(q);
            q = null;
        }
        indexs.Add(MyTools.Singleton<SaveManager>.Instance().GetInt("Index1", -1));
        indexs.Add(MyTools.Singleton<SaveManager>.Instance().GetInt("Index2", -1));
        indexs.Add(MyTools.Singleton<SaveManager>.Instance().GetInt("Index3", -1));
    }

    public void ResetQuest(int i )
	{
        Quests.Quest quest = threequests[i];
        threequests.RemoveAt(i);
       // Once no more than three fixed quests remain beyond QuestCompleted, replacements come from
       // questsRandom instead of the fixed list.
       if ( MyTools.MonoSingleton<Quests>.Instance().quests.Length - UserPrefs.QuestCompleted <= 3)
        {
            int rand;
            do
            {
                rand = UnityEngine.Random.Range(0, MyTools.MonoSingleton<Quests>.Instance().questsRandom.Length);
            } while (rand == indexs[0] || rand == indexs[1] || rand == indexs[2]);

            // indexs is kept in the same order as threequests, so the removed slot's index leaves
            // and the new one goes to the end.
            indexs.RemoveAt(i);

            indexs.Add(rand);
            quest.Copy( MyTools.MonoSingleton<Quests>.Instance().questsRandom[rand] );
        }
        else
        {
            // Fixed quests advance in list order; the next after QuestCompleted finished ones
            // starts three ahead because three are already active.
            quest.Copy(MyTools.MonoSingleton<Quests>.Instance().quests[UserPrefs.QuestCompleted + 3]);
        }
        threequests.Add(quest);
        quest = null;
        
	}

}
