/*
 * Each single-hint method goes through ShowOne, which hides all four hint objects first, so
 * showing one hint replaces any other. Keyed click hints are separate copies of objClick that
 * Close leaves alone; only CloseOneTip, or a new ShowClicksOnPos with the same key, destroys them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values index ArrowAngles in order, so a new member needs its angle at the same position.
/// </summary>
public enum MoveType
{
    up,
    down,
    left,
    right,
    rotateRight,
    rotateLeft,
    press
}

/// <summary>
/// The scene's hints: one object for each kind (finger, click, arrow, hold-press), shown one at a time,
/// and tinted click hints kept under a key.
/// </summary>
public class Tips_Touch : Singleton<Tips_Touch>
{
    public GameObject objFinger;
    public GameObject objClick;
    public GameObject objArrow;
    public GameObject objHoldPress;

    /// <summary>
    /// Arrow angle for each MoveType, the art pointing up at 0.
    /// </summary>
    private static readonly float[] ArrowAngles = { 0, 180, 90, -90, -45, 45, 0 };

    private readonly Dictionary<string, List<GameObject>> _keyTips = new Dictionary<string, List<GameObject>>();

    public void Show(Vector2 pos, MoveType type)
    {
        ShowOne(objArrow, pos);
        // For example right is 3, giving -90, which turns the up-pointing arrow clockwise to point
        // right; press keeps 0.
        objArrow.transform.localRotation = Quaternion.Euler(0, 0, ArrowAngles[(int)type]);
    }

    public void ShowClick(Vector2 pos)
    {
        ShowOne(objClick, pos);
    }

    public void ShowFinger(Vector2 pos)
    {
        ShowOne(objFinger, pos);
    }

    public void ShowHoldPressFinger(Vector2 pos, float angle = 0)
    {
        ShowOne(objHoldPress, pos);
        // Set on each call, so leaving out angle undoes an earlier tilt.
        objHoldPress.transform.localRotation = Quaternion.Euler(0, 0, angle);
    }

    public void Close()
    {
        objFinger.SetActive(false);
        objClick.SetActive(false);
        objArrow.SetActive(false);
        objHoldPress.SetActive(false);
    }

    public void ShowClicksOnPos(Vector2[] positions, Color color, string key)
    {
        CloseOneTip(key);
        List<GameObject> tips = new List<GameObject>();
        foreach (Vector2 pos in positions)
        {
            // Copies are made without a parent and are placed at world positions.
            GameObject tip = Instantiate(objClick);
            tip.transform.position = pos;
            tip.SetActive(true);
            tip.GetComponent<SpriteRenderer>().color = color;
            tips.Add(tip);
        }
        // An empty positions array stores an empty list.
        _keyTips[key] = tips;
    }

    public void CloseOneTip(string key)
    {
        List<GameObject> tips;
        if (_keyTips.TryGetValue(key, out tips))
        {
            tips.ForEach(DestroyObject);
            _keyTips.Remove(key);
        }
    }

    private void ShowOne(GameObject objTip, Vector2 pos)
    {
        Close();
        objTip.transform.position = pos;
        objTip.SetActive(true);
    }
}
