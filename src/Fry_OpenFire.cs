/*
 * Drives a flame ParticleSystem from notifications: OPEN_FIRE plays it, CLOSE_FIRE stops it, and
 * ADD_FIRE or REDUCE_FIRE widens or narrows its emission shape by 0.5. The handlers are registered
 * in Awake and removed in OnDestroy with the same method groups, so removal matches registration.
 */
using UnityEngine;

public class Fry_OpenFire : MonoBehaviour
{
    ParticleSystem.ShapeModule shapeModule;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("OPEN_FIRE", OpenFire);
        MyNotificationCenter.GetInstance().RegisterObserver("CLOSE_FIRE", CloseFire);

        MyNotificationCenter.GetInstance().RegisterObserver("ADD_FIRE", AddFire);
        MyNotificationCenter.GetInstance().RegisterObserver("REDUCE_FIRE", ReduceFire);

        // ShapeModule is a Unity module struct that writes through to its particle system, so
        // changing radius on this cached copy changes the live emitter.
        shapeModule = GetComponent<ParticleSystem>().shape;
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("OPEN_FIRE", OpenFire);
        MyNotificationCenter.GetInstance().RemoveObserver("CLOSE_FIRE", CloseFire);

        MyNotificationCenter.GetInstance().RemoveObserver("ADD_FIRE", AddFire);
        MyNotificationCenter.GetInstance().RemoveObserver("REDUCE_FIRE", ReduceFire);
    }

    void OpenFire(NotifyEvent evt)
    {
        GetComponent<ParticleSystem>().Play();
    }

    void CloseFire(NotifyEvent evt)
    {
        GetComponent<ParticleSystem>().Stop();
    }

    void AddFire(NotifyEvent evt)
    {
        // Each ADD_FIRE and REDUCE_FIRE post moves the radius by 0.5, so the radius follows the
        // number of level steps: two raises from the start give the scene radius plus 1.
        shapeModule.radius += 0.5f;
    }

    void ReduceFire(NotifyEvent evt)
    {
        shapeModule.radius -= 0.5f;
    }
}
