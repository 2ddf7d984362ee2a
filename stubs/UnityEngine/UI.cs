// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): the components the
// game's windows use, and buttons whose onClick holds the calls the layout wired, as a scene file would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal List<(Object target, MethodInfo method, object[] args)> calls = new List<(Object, MethodInfo, object[])>();

        /// <summary>Wires a call as the editor's inspector does: the target object, its method and an argument.</summary>
        public void AddPersistentListener(Delegate call, params object[] args) => calls.Add(((Object)call.Target, call.Method, args));
        public IEnumerable<string> CallNames => calls.Select(c => c.method.Name.Trim('_') + string.Concat(c.args));

        internal UnityEventBase Clone(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(c => (map.TryGetValue(c.target, out var t) ? t : c.target, c.method, c.args)).ToList();
            return copy;
        }
        protected void InvokeCalls()
        {
            foreach (var c in calls.ToList()) if (c.target) Engine.Guard(() => c.method.Invoke(c.target, c.args));
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => InvokeCalls();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public Type type;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint }
        public Transition transition = Transition.ColorTint;
        public bool interactable = true;
        protected bool isPointerDown, isPointerInside;
        /// <summary>
        /// These only set flags: no tint is applied on press or hover, whatever transition says,
        /// where Unity's ColorTint recolors the target graphic.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) => isPointerDown = isPointerInside = true;
        public virtual void OnPointerUp(PointerEventData eventData) => isPointerDown = false;
        public virtual void OnPointerExit(PointerEventData eventData) => isPointerInside = false;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>Shows what is typed in its text component.</summary>
    public class InputField : Selectable
    {
        public Text textComponent;
        string content = "";
        public string text { get => content; set { content = value; if (textComponent) textComponent.text = value; } }
    }
}
