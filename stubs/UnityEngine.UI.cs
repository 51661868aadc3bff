// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events, UnityEditor.Events):
// labels, images, buttons and toggles with their listeners; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy(Dictionary<Object, Object> clones);
    }

    // Inspector (persistent) listeners run first and follow their target into a copy; runtime
    // listeners are not copied.
    public class UnityEvent : UnityEventBase
    {
        internal readonly List<(Object target, MethodInfo method)> persistent = new List<(Object, MethodInfo)>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var (target, method) in persistent.ToList())
                method.Invoke(target, null);
            foreach (var call in listeners.ToList())
                call();
        }

        internal override UnityEventBase Copy(Dictionary<Object, Object> clones)
        {
            var copy = new UnityEvent();
            foreach (var (target, method) in persistent)
                copy.persistent.Add((clones.TryGetValue(target, out var clone) ? clone : target, method));
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0) => listeners.ToList().ForEach(call => call(arg0));

        /// <summary>
        /// A one-argument event copies as empty, since none holds inspector listeners here, while
        /// in Unity a copied event keeps its inspector-wired listeners.
        /// </summary>
        internal override UnityEventBase Copy(Dictionary<Object, Object> clones) => new UnityEvent<T0>();
    }
}

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        /// <summary>
        /// Only parameterless events take inspector listeners here, while the editor tool also has
        /// overloads for events with arguments.
        /// </summary>
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.persistent.Add(((UnityEngine.Object)call.Target, call.Method));
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    // onValueChanged fires only when the value changes.
    public class Toggle : MonoBehaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Networking
{
    // Unity's networking namespace, which UserImage_Extension imports; nothing in it is called.
    static class NetworkingNamespace { }
}
