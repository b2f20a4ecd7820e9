using UnityEngine;

/// <summary>Plays a scene the way the example does: frames of 1/30 s and the pointer in world points.</summary>
public static class Play
{
    /// <summary>Loads the scene as the example does; with a dish, as the table leaves it for this step.</summary>
    public static void Scene(string name, string dish = null)
    {
        Host.Reset();
        MyNotificationCenter.GetInstance().RemoveAllObservers();
        Random.InitState(1);
        Scenes.Register();
        if (dish != null) Scenes.Cooking(dish, name);
        Host.LoadScene(name);
        Host.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < System.Math.Ceiling(seconds * 30 - 0.001); i++) Host.Frame();
    }

    public static void Tap(Vector2 at)
    {
        Host.Press(at);
        Host.Frame();
        Host.Release();
        Host.Frame();
    }

    public static void Drag(Vector2 from, Vector2 to, int steps = 10) => Stroke(steps, from, to);

    /// <summary>Presses at the first point, moves through the others in that many frames each, and releases.</summary>
    public static void Stroke(int steps, params Vector2[] path)
    {
        Host.Press(path[0]);
        Host.Frame();
        for (int p = 1; p < path.Length; p++)
            for (int i = 1; i <= steps; i++)
            {
                Host.Move(path[p - 1] + (path[p] - path[p - 1]) * ((float)i / steps));
                Host.Frame();
            }
        Host.Release();
        Host.Frame();
    }

    public static GameData Data => Singleton<DataManager>.Instance.GetGameData();

    /// <summary>Counts the posts of an event from now on.</summary>
    public static System.Func<int> Count(string type)
    {
        int count = 0;
        MyNotificationCenter.GetInstance().RegisterObserver(type, e => count++);
        return () => count;
    }

    public static void Post(string type) => MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(type, null));
}
