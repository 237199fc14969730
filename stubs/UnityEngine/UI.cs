// Plain stand-in for the Unity engine's UI parts: labels, images and a toggle whose listeners run
// when its value changes. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class Image : Behaviour
    {
        public Color color;
    }

    public class Toggle : Behaviour
    {
        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.listeners?.Invoke(value);
                }
            }
        }

        public class ToggleEvent
        {
            internal Action<bool> listeners;

            public void AddListener(Action<bool> call)
            {
                listeners += call;
            }
        }
    }
}
