// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: not Unity's code.
// The widgets keep their state; a click is the button's onClick.Invoke(), as the event system
// would call it.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        [SerializeField] Color m_color = Color.white;
        public Color color { get { return m_color; } set { m_color = value; } }
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        [SerializeField] string m_text = "";
        public string text { get { return m_text; } set { m_text = value; } }
    }

    /// <summary>
    /// Has no interactable flag; in Unity a non-interactable button raises no onClick when clicked.
    /// </summary>
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        readonly ButtonClickedEvent m_onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_onClick; } }
    }

    public class ScrollRect : Behaviour
    {
    }

    public class GridLayoutGroup : Behaviour
    {
        [SerializeField] Vector2 m_cellSize = new Vector2(100, 100);
        public Vector2 cellSize { get { return m_cellSize; } set { m_cellSize = value; } }
    }
}
