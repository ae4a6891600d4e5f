// A plain stand-in for the Unity engine, not Unity: the canvas, UI components, events and audio
// that the game's scripts call. Nothing is drawn or heard; the components hold their state.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
    }

    public class Font : Object { }

    public enum TextAnchor { MiddleCenter }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Once true, isPlaying stays true here until Play is called without a clip; in Unity it
        /// turns false when the clip finishes.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class Image : Graphic { }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : Behaviour
    {
        public Graphic targetGraphic { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        int selected;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>Picking another option fires onValueChanged.</summary>
        public int value
        {
            get => selected;
            set
            {
                int v = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (v == selected) return;
                selected = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions() { options.Clear(); selected = 0; }
        public void AddOptions(List<string> names) { foreach (string n in names) options.Add(new OptionData(n)); }
        // Nothing is drawn, so there is no caption to refresh.
        public void RefreshShownValue() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.SceneManagement
{
    // DrawHUD names this namespace but calls nothing in it; this type only gives it a member.
    internal static class SceneNamespace { }
}
