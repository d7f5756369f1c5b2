// Stand-in for Unity's UI package: the Text and Slider members the scripts use.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        // Setting a new number calls the listeners, as a drag does.
        public float value
        {
            get { return current; }
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class SliderEvent
        {
            Action<float> listeners;

            public void AddListener(Action<float> call)
            {
                listeners += call;
            }

            internal void Invoke(float value)
            {
                listeners?.Invoke(value);
            }
        }
    }
}
