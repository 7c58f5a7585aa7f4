// Stand-in for UnityEngine.EventSystems (UIBehaviour, EventSystem, event data, pointer/drag handler interfaces): holds the current selection; no input module sends events, a test calls the handlers.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    // current is the enabled EventSystem enabled last.
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        private GameObject m_Selected;

        /// <summary>
        /// Unity's EventSystem.current returns the first system in its list, not the last. Its
        /// setter likewise moves a listed system to the front, where this one moves it to the end.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                for (int i = s_Systems.Count - 1; i >= 0; i--)
                {
                    if (s_Systems[i] != null && s_Systems[i].isActiveAndEnabled)
                    {
                        return s_Systems[i];
                    }
                }
                return null;
            }
            set
            {
                if (value != null && s_Systems.Remove(value))
                {
                    s_Systems.Add(value);
                }
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_Selected; }
        }

        /// <summary>
        /// This stub only stores the object. Unity's version also sends deselect and select events
        /// to the old and new selections.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            m_Selected = selected;
        }

        private void OnEnable()
        {
            s_Systems.RemoveAll(s => s == null || ReferenceEquals(s, this));
            s_Systems.Add(this);
        }

        private void OnDisable()
        {
            s_Systems.Remove(this);
        }
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
        }

        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}
