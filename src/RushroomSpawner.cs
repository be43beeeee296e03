/*
 * Scatters red, blue and green pickups over the terrain and adds each one to the map's find-object
 * list. Start fills each colour up to its configured amount, and RemoveOldAndCreatNew places one
 * new pickup of a given colour. Positions are drawn inside the terrain bounds with a 100 unit
 * margin, then snapped to the nearest navigation mesh point within 50 units when one exists. A
 * counter for each colour records how many have been placed.
 */
using UnityEngine;

public class RushroomSpawner : MyTools.MonoSingleton<RushroomSpawner> {

    public Transform terrainObject;

    /// <summary>
    /// Red rushroom number and number in the world
    /// </summary>
    public GameObject red;
    public int redAmount;
    /// <summary>
    /// Count already placed; Spawner starts from it, so a later call only tops up to redAmount.
    /// </summary>
    private int curRed;

    /// <summary>
    /// Blue rushroom number and number in the world
    /// </summary>
    public GameObject blue;
    public int blueAmount;
    private int curBlue;

    /// <summary>
    /// Green rushroom number and number in the world
    /// </summary>
    public GameObject green;
    public int greenAmount;
    private int curGreen;

    public float delay;

    /// <summary>
    /// Written by GetRandomPos and read right after each call.
    /// </summary>
    private Vector3 pos;
    private NavMeshHit hit;

    public enum RushroomType { RED, BLUE, GREEN }

    // Use this for initialization
    void Start ()
    {
        Spawner();
    }

    /// <summary>
    /// Spawner rushrooms
    /// </summary>
	public void Spawner()
    {
        // Example: with curRed 0 and redAmount 3, i runs 1 to 3, three are spawned and curRed ends
        // at 3, so a second call spawns none.
        for (int i = curRed+1 ; i <= redAmount ; i++)
        {
            GetRandomPos();
            GameObject rushroom = Instantiate(red, pos, Quaternion.identity) as GameObject;
            MyTools.MonoSingleton<SetTargetInMap>.Instance().FindObjects.Add(rushroom);
            curRed++;
        }
        for (int i = curBlue+1; i <= blueAmount; i++)
        {
            GetRandomPos();
            GameObject rushroom = Instantiate(blue, pos, Quaternion.identity) as GameObject;
            MyTools.MonoSingleton<SetTargetInMap>.Instance().FindObjects.Add(rushroom);
            curBlue++;
        }
        for (int i = curGreen+1; i <= greenAmount; i++)
        {
            GetRandomPos();
            GameObject rushroom = Instantiate(green, pos, Quaternion.identity) as GameObject;
            MyTools.MonoSingleton<SetTargetInMap>.Instance().FindObjects.Add(rushroom);
            curGreen++;
        }
    }

    public void RemoveOldAndCreatNew(RushroomType type)
    {
        GetRandomPos();
        switch (type)
        {
            case RushroomType.RED:
                // The counter drops for the old pickup and rises for the new one, so it ends where
                // it started.
                --curRed;

                GameObject R = Instantiate(red, pos, Quaternion.identity) as GameObject;
                MyTools.MonoSingleton<SetTargetInMap>.Instance().FindObjects.Add(R);
                ++curRed;
                break;
            case RushroomType.BLUE:
                --curBlue;

                GameObject B = Instantiate(blue, pos, Quaternion.identity) as GameObject;
                MyTools.MonoSingleton<SetTargetInMap>.Instance().FindObjects.Add(B);
                ++curBlue;
                break;
            case RushroomType.GREEN:
                --curGreen;

                GameObject G = Instantiate(green, pos, Quaternion.identity) as GameObject;
                MyTools.MonoSingleton<SetTargetInMap>.Instance().FindObjects.Add(G);
                ++curGreen;
                break;
        }
        // Map markers are refreshed only in wild play, the same mode in which
        // QuestManager.QuestCheck counts progress.
        if (UserPrefs.mode == MainMenu.Mode.WildPlay)
        {
            MyTools.MonoSingleton<SetTargetInMap>.Instance().SetQuestTargetOnMap();
        }
    }

    private void GetRandomPos()
    {
        // Example: with terrainWidth 1000, x falls between 100 and 900 and is then offset by the
        // terrain origin, while y stays at the origin's height until it is snapped.
        pos = new Vector3(Random.Range(100f, MyTools.MonoSingleton<Constants>.Instance().terrainWidth - 100f), 0, Random.Range(100f, MyTools.MonoSingleton<Constants>.Instance().terrainLength - 100f)) + terrainObject.position;

        // If no mesh point lies within 50 units, pos keeps the raw value at the terrain origin's
        // height.
        if (NavMesh.SamplePosition(pos, out hit, 50f, NavMesh.AllAreas))
        {
            pos = hit.position;
        }
    }
}
