/*
 * Fills the quest panels from the quest manager's current list with a description, the remaining
 * count as "X n" and the reward as "nXP". The icon comes from the first entry in the constants'
 * object list whose name equals the quest's object name, and it is hidden when none matches. The
 * panels refresh on enable and on start, and the quest manager calls UpdateTast again after each
 * matching quest check.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestStats : MonoBehaviour
{

    public GameObject[] Missions;

    /// <summary>
    /// Refreshing when the panel is shown lets counts that changed while it was hidden appear.
    /// </summary>
    void OnEnable()
    {
        UpdateTast();
    }

    // Update the quest panel on start
    void Start()
    {
        UpdateTast();
    }
	
	public void UpdateTast()
    {
        // Missions is indexed by quest position, so it needs at least as many entries as the
        // manager holds.
        for (int i = 0; i < MyTools.MonoSingleton<QuestManager>.Instance().threequests.Count; i++)
        {
            Missions[i].transform.FindChild("Discription").GetComponent<Text>().text = MyTools.MonoSingleton<QuestManager>.Instance().threequests[i].Detail;
            Missions[i].transform.FindChild("Icon/Num").GetComponent<Text>().text = "X " + MyTools.MonoSingleton<QuestManager>.Instance().threequests[i].NumberOfObject.ToString();
            Missions[i].transform.FindChild("Data/Exp/Num").GetComponent<Text>().text = MyTools.MonoSingleton<QuestManager>.Instance().threequests[i].Exp.ToString() + "XP";
            int j = 0;
           
            for (j = 0; j < MyTools.MonoSingleton<Constants>.Instance().objectsname.Length; j++)
            {
                if (MyTools.MonoSingleton<Constants>.Instance().objectsname[j].name.Equals(MyTools.MonoSingleton<QuestManager>.Instance().threequests[i].ObjectName))
                {
                    Missions[i].transform.FindChild("Icon").GetComponent<Image>().enabled = true;
                    Missions[i].transform.FindChild("Icon").GetComponent<Image>().sprite = MyTools.MonoSingleton<Constants>.Instance().objectsname[j].icon;
                    break;
                }
            }
            // j only reaches the list length when the loop ran without a break, which means no
            // name matched.
            if (j >= MyTools.MonoSingleton<Constants>.Instance().objectsname.Length)
            {
                Missions[i].transform.FindChild("Icon").GetComponent<Image>().enabled = false;

            }
        }

    }
}
