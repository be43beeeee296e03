/*
 * Keeps two lists of world objects shown on the island map and sets each object's NJGMapItem type
 * to mark quest targets. Type 4 marks a current target, while other kill or eat objects get 2 and
 * other find objects get 5. The spawner adds to the find list, and both the quest manager and the
 * spawner call SetQuestTargetOnMap after quests change or pickups respawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetTargetInMap : MyTools.MonoSingleton<SetTargetInMap>
{
	//This will used for kill and eat quest
    public List<GameObject> killOrEatObjects;

	//This will used for find task
    public List<GameObject> FindObjects;

    void Awake()
    {
        // The lists are created in Awake so other objects can add to them from their Start, and
        // any values set in the inspector are replaced.
        killOrEatObjects = new List<GameObject>();
        FindObjects = new List<GameObject>();
    }

	//This will be used to set the object on the island map which should find
    public void SetQuestTargetOnMap()
    {
        if (killOrEatObjects != null)
            for (int i = 0; i < killOrEatObjects.Count; i++)
            {
                // Each object is reset to the default first; any current quest that matches raises
                // it to 4, and later quests never lower it back.
                killOrEatObjects[i].GetComponent<NJGMapItem>().type = 2;
                for (int j = 0; j < MyTools.MonoSingleton<QuestManager>.Instance().threequests.Count; j++)
                {
                    if (MyTools.MonoSingleton<QuestManager>.Instance().threequests[j].type == Quests.QuestType.Task)
                    {
                        // A PowerAttack task marks every kill or eat object, whatever its name.
                        if (MyTools.MonoSingleton<QuestManager>.Instance().threequests[j].ObjectName == "PowerAttack")
                            killOrEatObjects[i].GetComponent<NJGMapItem>().type = 4;
                    }

                    else if (MyTools.MonoSingleton<QuestManager>.Instance().threequests[j].type == Quests. QuestType.KillTypeQuest
                        || MyTools.MonoSingleton<QuestManager>.Instance().threequests[j].type == Quests.QuestType.EatTypeQuest)
                    {
                        // This is a substring match, so an object whose name only contains the
                        // quest's object name still counts, the same rule QuestManager.QuestCheck
                        // uses.
                        if (killOrEatObjects[i].name.Contains(
                            MyTools.MonoSingleton<QuestManager>.Instance().threequests[j].ObjectName))
                        {
                            killOrEatObjects[i].GetComponent<NJGMapItem>().type = 4;
                        }
                    }
                }
            }
        if (FindObjects != null)
            for (int i = 0; i < FindObjects.Count; i++)
            {
                FindObjects[i].GetComponent<NJGMapItem>().type = 5;
                for (int j = 0; j < MyTools.MonoSingleton<QuestManager>.Instance().threequests.Count; j++)
                {
                    if (MyTools.MonoSingleton<QuestManager>.Instance().threequests[j].type == Quests.QuestType.FindTypeQuest
                        && FindObjects[i].name.Contains(
                        MyTools.MonoSingleton<QuestManager>.Instance().threequests[j].ObjectName))
                    {
                        FindObjects[i].GetComponent<NJGMapItem>().type = 4;
                    }
                }
            }
    }

    /// <summary>
    /// Marks the objects whose name contains targetname, without looking at any quests.
    /// </summary>
    public void SetTargetOnMap(string targetname)
    {
        for (int i = 0; i < killOrEatObjects.Count; i++)
        {
            killOrEatObjects[i].GetComponent<NJGMapItem>().type = 2;
            if (killOrEatObjects[i].name.Contains(targetname))
            {
                killOrEatObjects[i].GetComponent<NJGMapItem>().type = 4;
            }
        }
    }

    void OnDestroy()
    {
        killOrEatObjects.Clear();
        FindObjects.Clear();
    }
}
