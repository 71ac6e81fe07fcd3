using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The settings store behind Save.instance.PlayerPrefs: keys and their values as text, in two
/// lists of the same order that JsonUtility writes, e.g. {"keys":["Language"],"values":["4"]}.
/// Every Set writes the file at once.
/// </summary>
[System.Serializable]
public class PlayerPrefsData
{
    /// <summary>
    /// Not serialized, so the file does not carry its own path.
    /// </summary>
    private string savePath;

    [SerializeField] private List<string> keys = new List<string>();
    [SerializeField] private List<string> values = new List<string>();

    public PlayerPrefsData(string path)
    {
        savePath = path;
        if (File.Exists(savePath))
        {
            try
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(savePath), this);
            }
            catch (System.ArgumentException e)
            {
                // An unreadable file leaves every setting at its default.
                Debug.LogError("Prefs load error: " + e.Message);
            }
        }
    }

    public int GetInt(string key, int defaultValue)
    {
        int value;
        string text = Find(key);
        return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public float GetFloat(string key, float defaultValue)
    {
        float value;
        string text = Find(key);
        return text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public void SetInt(string key, int value)
    {
        string text = value.ToString(CultureInfo.InvariantCulture);
        int index = keys.IndexOf(key);
        if (index < 0)
        {
            keys.Add(key);
            values.Add(text);
        }
        else
        {
            values[index] = text;
        }
        Write();
    }

    private string Find(string key)
    {
        int index = keys.IndexOf(key);
        return index >= 0 && index < values.Count ? values[index] : null;
    }

    private void Write()
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            File.WriteAllText(savePath, JsonUtility.ToJson(this));
        }
        catch (System.Exception e)
        {
            Debug.LogError("Prefs save error: " + e);
        }
    }
}
