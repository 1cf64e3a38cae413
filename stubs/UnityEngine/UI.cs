// Stand-in for Unity's UnityEngine.Events, EventSystems and UI: events that really call their listeners,
// UI components as data holders (nothing is drawn).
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
        [NonSerialized]
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized]
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Component
    {
        public float alpha = 1;

        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text;

        public TextAnchor alignment;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Scrollbar : MonoBehaviour
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        public RectTransform viewport;

        public bool horizontal = true;

        public bool vertical = true;

        public Scrollbar horizontalScrollbar;

        public Scrollbar verticalScrollbar;

        public float horizontalNormalizedPosition;

        public float verticalNormalizedPosition;

        public Vector2 velocity;

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasScaler : MonoBehaviour
    {
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
