// Stand-in for Unity's UI package (UnityEngine.UI): Image, Slider and Button as plain components.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        float current;

        /// <summary>
        /// Raised when value changes, as the scene's onValueChanged wiring.
        /// </summary>
        public event Action<float> onValueChanged;

        public float value
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
