// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: graphics with a
// colour, Button and Slider with their events, and the pointer handler interfaces.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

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
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>
        /// Does nothing here; Unity's Image.SetNativeSize resizes the RectTransform to the sprite's
        /// pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float current;
        public float minValue;
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}
