// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events): not the engine; only the members this project calls.
// Nothing is drawn: widgets keep their state, and the host clicks through onClick.Invoke() or by setting isOn.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call) => _calls += call;
        public void RemoveListener(UnityAction call) => _calls -= call;
        public void Invoke() => _calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private Action<T0> _calls;

        public void AddListener(Action<T0> call) => _calls += call;
        public void Invoke(T0 arg0) => _calls?.Invoke(arg0);
    }
}

namespace UnityEngine
{
    /// <summary>Draws a UI element; nothing is drawn here, so the alpha it is given is not kept.</summary>
    public class CanvasRenderer
    {
        public void SetAlpha(float alpha)
        {
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        /// <summary>Nothing is animated here: the target alpha applies at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    /// <summary>Setting isOn to a new value calls the onValueChanged listeners, as in Unity.</summary>
    public class Toggle : Selectable
    {
        private bool _isOn = true;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
