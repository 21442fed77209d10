// Stand-in for the Unity engine: UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems.
// UI components hold their state; the host's clicks run a button's onClick.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        // Setting the text raises onValueChanged, as typing does.
        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                Player.Guard(() => onValueChanged.Invoke(value));
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; internal set; }

        public GameObject currentSelectedGameObject { get; internal set; }

        internal override void EngineEnable()
        {
            current = this;
        }

        // The pointer is over UI in the frame of a click on a UI button.
        public bool IsPointerOverGameObject()
        {
            return Player.g_PointerOverUI;
        }

        /// <summary>
        /// This stub ignores eventData.position and adds at most the selected object while the
        /// pointer flag is set, unlike Unity, which raycasts every raycaster at that position and
        /// sorts the hits.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            if (Player.g_PointerOverUI && currentSelectedGameObject != null)
            {
                raycastResults.Add(new RaycastResult { gameObject = currentSelectedGameObject });
            }
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        /// <summary>
        /// The event system argument is dropped here, unlike Unity, whose event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
