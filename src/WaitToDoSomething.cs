using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay of scaled time.
/// </summary>
public class WaitToDoSomething : Singleton<WaitToDoSomething>
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void DoThis(float seconds, Action action)
    {
        StartCoroutine(Wait(seconds, action));
    }

    IEnumerator Wait(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
