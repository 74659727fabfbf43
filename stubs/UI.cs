// Stand-in for Unity's UnityEngine.UI widgets (RawImage, Text, Toggle, InputField) and UnityEngine.Events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var l in _listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    /// <summary>Setting isOn to a new value invokes onValueChanged.</summary>
    public class Toggle : MonoBehaviour
    {
        [NonSerialized] public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool _isOn;

        public bool isOn
        {
            get => _isOn;
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }

    /// <summary>Setting text invokes nothing; the host invokes onEndEdit when the user has typed into the field.</summary>
    public class InputField : MonoBehaviour
    {
        [NonSerialized] public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public string text { get; set; } = "";
    }
}
