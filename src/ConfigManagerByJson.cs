/*
 * Loads a JSON text asset from a Resources path and parses it with JsonUtility into a serializable
 * class such as SpreadUIData, whose SpreadUIList holds SpreadUINode entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ConfigManagerByJson
{
    public static T AnalysisJson<T>(string jsonPath) where T : class
    {
        if (string.IsNullOrEmpty(jsonPath))
        {
            Debug.LogWarning("jsonPath IsNullOrEmpty");
            return null;
        }

        T data = null;

        try
        {
            TextAsset stream = (TextAsset)Resources.Load(jsonPath, typeof(TextAsset));
            data = JsonUtility.FromJson<T>(stream.text);
        }
        catch
        {
            // Any failure, such as a missing asset leaving stream null or text JsonUtility cannot
            // parse, becomes this one Exception; an empty path only logs and returns null.
            throw new Exception("JSon解析出错！ConfigManagerByJson/AnalysisJson");
        }

        return data;
    }
}

public class JsonAnalysis
{
}

[Serializable]
public class SpreadUIData
{
    public List<SpreadUINode> SpreadUIList;
}

[Serializable]
public class SpreadUINode
{
    public string Name;
    public string GlobalName;
    public string Packname;
    public string Sprite;
}
