using UnityEngine;

public enum CutType
{
    fromTo,
    peel
}

public enum CutDirection
{
    upDown,
    leftRight,
    up,
    down,
    left,
    right,
    unlimited
}

/// <summary>
/// One phase of CutFood: the tool, its start pose, the drag it needs and the animations it drives.
/// </summary>
[System.Serializable]
public class CutPhaseData
{
    public CutType cutType;
    public CutDirection cutDirection;
    public GameObject objWith;
    public Vector3 knifeAngle;
    public Vector2 knifePos;
    public float cutRange;
    public float cutLength;
    public string cutAnimationName;
    public string cutOverAnimationName;
}
