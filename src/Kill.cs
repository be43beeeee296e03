/// <summary>
/// Kill count of one enemy kind, saved under the enemy's name.
/// </summary>
[System.Serializable]
public class Kill
{
    public string name;
    public int num;
}
