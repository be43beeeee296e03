/*
 * Singleton wrapper over PlayerPrefs whose getters return the caller's default when a key is
 * absent, adding bool and long storage on top of int, float and string. Setters only stage values;
 * Save calls PlayerPrefs.Save to write them out.
 */
using UnityEngine;
using MyTools;

public class SaveManager : Singleton<SaveManager>
{
    /// <summary>
    /// Singleton&lt;T&gt;.Instance finds this parameterless non-public constructor by reflection to
    /// build the one instance.
    /// </summary>
    protected SaveManager()
    {

    }
    public int GetInt(string key, int value = 0)
    {
        if (this.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return value;
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public string GetString(string key, string value = "")
    {
        if (this.HasKey(key))
        {
            return PlayerPrefs.GetString(key);
        }
        return value;
    }
    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public float GetFloat(string key, float value = 0.0f)
    {
        if (this.HasKey(key))
        {
            return PlayerPrefs.GetFloat(key);
        }
        return value;
    }

    public void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public bool GetBool(string key, bool value = false)
    {
        if (this.HasKey(key))
        {
            // Bools are stored as ints 1 and 0; any stored value of 1 or more reads as true.
            return PlayerPrefs.GetInt(key) >= 1 ? true : false;
        }
        return value;
    }
    public void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public long GetLong(string key, long value = 0)
    {
        if (this.HasKey(key))
        {
            // Longs are stored as strings; if parsing fails TryParse sets value to 0, so an
            // unparsable string reads as 0 rather than the passed default.
            long.TryParse(PlayerPrefs.GetString(key, value.ToString()), out value);
        }

        return value;
    }

    public void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }
    
    public void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
    
    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
    
    public void Save()
    {
        PlayerPrefs.Save();
    }

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
}
