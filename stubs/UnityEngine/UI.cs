// Stand-in for the Unity engine: UI components, UnityEvents and the pointer event interfaces (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() { calls.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (Delegate d in calls.ToArray())
            {
                ((UnityAction)d)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in calls.ToArray())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour { public Color color { get; set; } = Color.white; }
    public abstract class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic { public string text { get; set; } = ""; }
    public class RawImage : MaskableGraphic { public Texture texture { get; set; } }

    public class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// An empty body here; in Unity it makes this the EventSystem's selected object.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent clicked = new ButtonClickedEvent();

        /// <summary>
        /// Null is replaced by a fresh event here, whereas Unity's setter stores the value as
        /// given.
        /// </summary>
        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value ?? new ButtonClickedEvent(); } }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool state;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        // A new value raises onValueChanged.
        public bool isOn
        {
            get { return state; }
            set
            {
                if (state == value)
                {
                    return;
                }
                state = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float min, max = 1f, current;
        private bool whole;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public bool wholeNumbers { get { return whole; } set { whole = value; Set(current); } }

        // Clamped to minValue..maxValue (rounded with wholeNumbers); a new value raises onValueChanged.
        public float value { get { return current; } set { Set(value); } }

        private void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (whole)
            {
                v = (float)Math.Round(v);
            }
            if (v == current)
            {
                return;
            }
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        private string content = "";

        public Text textComponent { get; set; }
        public bool isFocused { get; private set; }

        // Also shown in textComponent.
        public string text
        {
            get { return content; }
            // Unlike Unity's, this setter raises no value-changed event and applies no character
            // limit or validation.
            set
            {
                content = value ?? "";
                if (textComponent != null)
                {
                    textComponent.text = content;
                }
            }
        }

        public override void Select() { ActivateInputField(); }
        /// <summary>
        /// Focus is set at once here; Unity only marks the field to be activated on its next
        /// update.
        /// </summary>
        public void ActivateInputField() { isFocused = true; }
    }
}
