using UnityEngine;
using System;

/// <summary>
/// Pairs a dish name with a count.
/// </summary>
[System.Serializable]
public class PlatingCountData
{
    public string dishName;
    public int count;
}
