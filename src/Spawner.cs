/*
 * Spawns creatures around its own position: Awake starts one Create coroutine per num unless the
 * mode is Battle or spawning is off. Each Create puts an instance of the prefab named after this
 * object without "Area" on a nearby navmesh point, sets its level, labels a map blip and registers
 * it with SetTargetInMap; once CreateAll has finished, spawns also refresh the map target.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Spawner : MonoBehaviour {
    public int num;
    Vector3 pos;
    public int level;
    public float delay;
    public bool _isActive = true;
    public float range = 20f;
    public bool IsActive
    {
        set { _isActive = value; }
        get { return _isActive; }
    }
    Transform map;
    NavMeshHit hit;
    NavMeshPath path;
    Transform player;
    bool once;
    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;

        map = GameObject.Find("Right").transform.FindChild("BigMap/Map");
        
        if (UserPrefs.mode != MainMenu.Mode.Battle && _isActive)
        {
            CreateAll();
        }
    }

    public void CreateAll()
    {
        for (int i = 0; i < num; i++)
        {
            CreateOne();
        }
        // An active Create reaches no yield, so each call above runs to the end first; initial
        // spawns see once false and skip the target refresh.
        once = true;
    }

    public void CreateOne()
    {
        StartCoroutine(Create());
    }

    IEnumerator Create()
    {
        // While inactive, it waits a second and starts a fresh attempt, repeating until spawning
        // is allowed.
        if (!_isActive)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(Create());
            yield break;
        }
            pos = Random.insideUnitSphere * range + transform.position;

            // With no navmesh point within range, the raw random point is used.
            if (NavMesh.SamplePosition(pos, out hit, range, NavMesh.AllAreas))
            {
                pos = hit.position;
            }
            GameObject go = Instantiate(ResourceManager.Instance().Load<GameObject>("Prefabs/" + gameObject.name.Replace("Area", string.Empty)), pos, Quaternion.identity) as GameObject;
            
            // Level band: with CurrentLevel 7 and level 2, integer division gives (7-1)/5*5 = 5,
            // so the spawn is level 7; CurrentLevel 1 to 5 gives base 0.
            go.GetComponent<CTRL.Charactor>().SetLevel((UserPrefs.CurrentLevel-1)/5*5+level);
            
            // The blip is found by swapping "Area" for "Blip" in this object's name, so a spawner
            // named XArea labels XBlip.
            map.FindChild(gameObject.name.Replace("Area","Blip")).GetChild(0).GetComponent<Text>().text = level.ToString();
            
            
            SetTargetInMap.Instance().killOrEatObjects.Add(go);
            if (once)
            {
                if (UserPrefs.mode == MainMenu.Mode.WildPlay)
                {
                    SetTargetInMap.Instance().SetQuestTargetOnMap();
                }
                else if(UserPrefs.mode == MainMenu.Mode.Adventure)
                {
                    SetTargetInMap.Instance().SetTargetOnMap(UserPrefs.selectedLevel.targetname);
                }
            }
    }


}
