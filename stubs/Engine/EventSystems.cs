// Stand-in for Unity's EventSystems (pointer-click handlers, event data, EventTrigger, ExecuteEvents): just enough to run the game's scripts.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        public EventSystem eventSystem { get; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>The scene's EventSystem, if it has one.</summary>
        public static EventSystem current => FindObjectOfType<EventSystem>();
    }

    /// <summary>Receives pointer events; subclasses override the ones they want.</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

        /// <summary>Calls the function on every active and enabled handler of T on the target; returns whether there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            foreach (T handler in handlers)
            {
                try { functor(handler, eventData); }
                catch (Exception e) { Messages.LogException(e); }
            }
            return handlers.Count > 0;
        }
    }
}
