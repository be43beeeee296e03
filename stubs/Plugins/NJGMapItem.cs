// Stand-in for the minimap plug-in's map item: the scripts set only its marker type.
using UnityEngine;

public class NJGMapItem : MonoBehaviour
{
    public int type;
}
