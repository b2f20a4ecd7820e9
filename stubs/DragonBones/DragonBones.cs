// Stand-in for DragonBones' Unity runtime (skeleton animation). The host gives each armature its
// animations' lengths, as the skeleton data would; Update advances the playing animation and sends
// COMPLETE when a play of playTimes > 0 ends.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string COMPLETE = "complete";
        public AnimationState animationState;
    }

    public class AnimationState
    {
        public string name;
        public float totalTime;
        public int playTimes;
        public float currentTime;
        public bool isPlaying;
    }

    public class Slot
    {
        public string displayController;
        public int displayIndex;
    }

    public class Armature
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        /// <summary>
        /// An unknown slot name creates an empty slot here, where DragonBones returns null.
        /// </summary>
        public Slot GetSlot(string name) => slots.TryGetValue(name, out var s) ? s : slots[name] = new Slot();
    }

    [Serializable]
    public class AnimationData
    {
        public string name;
        public float duration;
    }

    public class Animation
    {
        internal UnityArmatureComponent owner;
        public AnimationState lastAnimationState;

        AnimationState Begin(string name, float time, bool playing, int playTimes)
        {
            var data = owner.animations.FirstOrDefault(a => a.name == name);
            // A null name finds nothing here and gives null, whereas DragonBones' Play with no
            // name plays the default animation.
            if (data == null) { UnityEngine.Debug.Log($"Non-existent animation. {name} in {owner.name}"); return null; }
            return lastAnimationState = new AnimationState { name = name, totalTime = data.duration, currentTime = time, isPlaying = playing, playTimes = playTimes };
        }

        /// <summary>playTimes 0 or less loops; more plays that many times, then COMPLETE.</summary>
        public AnimationState Play(string animationName = null, int playTimes = -1) => Begin(animationName, 0, true, playTimes);
        public AnimationState GotoAndStopByTime(string animationName, float time = 0) => Begin(animationName, time, false, 1);
        public AnimationState GotoAndStopByProgress(string animationName, float progress = 0)
        {
            var s = Begin(animationName, 0, false, 1);
            if (s != null) s.currentTime = progress * s.totalTime;
            return s;
        }
        public AnimationState GotoAndPlayByProgress(string animationName, float progress = 0, int playTimes = -1)
        {
            var s = Begin(animationName, 0, true, playTimes);
            if (s != null) s.currentTime = progress * s.totalTime;
            return s;
        }
        public void Stop(string animationName = null)
        {
            if (lastAnimationState != null && (animationName == null || animationName == lastAnimationState.name)) lastAnimationState.isPlaying = false;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public List<AnimationData> animations = new List<AnimationData>();
        public int sortingOrder;
        [NonSerialized] Animation anim;
        [NonSerialized] Armature arm;
        [NonSerialized] readonly Dictionary<string, List<ListenerDelegate<EventObject>>> listeners = new Dictionary<string, List<ListenerDelegate<EventObject>>>();

        public Animation animation => anim ??= new Animation { owner = this };
        public Armature armature => arm ??= new Armature();

        /// <summary>Host side: the skeleton data's animations and their lengths in seconds.</summary>
        public UnityArmatureComponent Define(string name, float duration)
        {
            animations.Add(new AnimationData { name = name, duration = duration });
            return this;
        }

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            list.Add(listener);
        }

        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (listeners.TryGetValue(type, out var list)) list.Remove(listener);
        }

        void Update()
        {
            var s = animation.lastAnimationState;
            if (s == null || !s.isPlaying) return;
            s.currentTime += Time.deltaTime;
            // Any playTimes of 0 or less loops here; in DragonBones only 0 loops and -1 takes the
            // count from the animation data.
            if (s.playTimes <= 0 || s.currentTime < s.totalTime * s.playTimes) return;
            s.currentTime = s.totalTime;
            s.isPlaying = false;
            if (!listeners.TryGetValue(EventObject.COMPLETE, out var list)) return;
            var e = new EventObject { animationState = s };
            foreach (var l in list.ToList()) l(EventObject.COMPLETE, e);
        }
    }
}
