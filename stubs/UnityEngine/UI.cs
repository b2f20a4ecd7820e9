// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// images and texts as data, buttons and toggles with their events, including the persistent calls a
// scene file holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    /// <summary>A call saved in a scene: target object, method name, at most one argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;

        internal void Invoke(object dynamicArg)
        {
            if (Object.IsNull(target)) return;
            MethodInfo Method(int count) => target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == count);
            var args = argument != null ? new[] { argument } : new object[0];
            var m = Method(args.Length);
            if (m == null && dynamicArg != null)
            {
                args = new[] { dynamicArg };
                m = Method(1);
            }
            if (m == null) { Debug.LogError($"No method {methodName} on {target.GetType().Name}"); return; }
            Engine.Call(m, target, args);
        }
    }

    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var c in persistentCalls.ToList()) c.Invoke(null);
            foreach (var l in listeners.ToList()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => listeners.Add(call);
        public void Invoke(T arg)
        {
            foreach (var c in persistentCalls.ToList()) c.Invoke(arg);
            foreach (var l in listeners.ToList()) l(arg);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        /// <summary>
        /// Empty here, so the image keeps its size; in Unity this resizes the RectTransform to the
        /// sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Behaviour
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool isOnValue;

        /// <summary>Setting a new value fires onValueChanged, as in Unity.</summary>
        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (value == isOnValue) return;
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// IsPointerOverGameObject returns false in every case here, whereas in Unity it reports
    /// whether the pointer is over an object found by the event system's raycasters.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        void Awake() => current = this;
        void OnDestroy() { if (current == this) current = null; }
        /// <summary>The host presses UI only through Click, so the pointer is never over UI.</summary>
        public bool IsPointerOverGameObject() => false;
    }

    public class StandaloneInputModule : MonoBehaviour { }
}
