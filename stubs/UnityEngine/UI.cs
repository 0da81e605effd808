// Stand-in for the Unity engine, not the engine itself: UI parts, events, scene loading and
// TextMesh Pro text, none of them drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }

        /// <summary>
        /// A copy whose listeners on the original object's parts call the copy's own parts.
        /// </summary>
        internal UnityEvent Remap(Dictionary<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in listeners)
            {
                copy.AddListener(call.Target != null && map.TryGetValue(call.Target, out object own)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), own, call.Method)
                    : call);
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is cleared at the end of the frame and the named one is built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }
}
