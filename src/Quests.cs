/*
 * Holds two quest arrays, a sequence that is taken in order and a random pool. It also defines the
 * quest record with its kind, text, target name, remaining count and experience reward. The object
 * is kept across scene loads.
 */
using System;

public class Quests : MyTools.MonoSingleton<Quests>
{

    /// <summary>
    /// This will hold all the levels objectname and their experince 
    /// </summary>
    public Quest[] quests;
    public Quest[] questsRandom;

    void Awake()
    {
        //if there is an instance, and it's not me, delete myself.
        if (FindObjectsOfType(typeof(Quests)).Length > 1)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public enum QuestType
    {
        EatTypeQuest,
        KillTypeQuest,
        FindTypeQuest,
        Task
    }

    [Serializable]
    public class Quest
    {
        public QuestType type;
        public string Detail;
        public string ObjectName;
        public int NumberOfObject;
        public int Exp;

        public Quest( )
        {
        }
        /// <summary>
        /// Copies each field into a new record, so progress made on it leaves the source entry in
        /// the arrays unchanged.
        /// </summary>
        public Quest( Quest q)
        {
            type = q.type;
            Detail = q.Detail;
            ObjectName = q.ObjectName;
            NumberOfObject = q.NumberOfObject;
            Exp = q.Exp;
        }

        /// <summary>
        /// Does the same field copy as the constructor, but onto an existing record, so that object
        /// can be reused for a new quest.
        /// </summary>
        public void Copy(Quest q)
        {
            type = q.type;
            Detail = q.Detail;
            ObjectName = q.ObjectName;
            NumberOfObject = q.NumberOfObject;
            Exp = q.Exp;
        }

    }
}
