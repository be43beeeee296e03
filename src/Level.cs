/*
 * Serializable value type holding a level's index, target name, number, title and icon sprite.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct Level
{
    public int index;
    public string targetname;
    public int num;
    public string title;
    public Sprite icon;
}
