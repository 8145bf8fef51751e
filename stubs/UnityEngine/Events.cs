// Stand-in for Unity's UnityEvent and pointer-event interfaces (UnityEngine.Events, UnityEngine.EventSystems); no rendering/audio/physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        public void RemoveAllListeners() => calls.Clear();
        protected void Add(Delegate d) => calls.Add(d);
        protected void Remove(Delegate d) => calls.RemoveAll(c => c.Equals(d));
        // Listeners present when Invoke starts, skipping those whose target Object is destroyed.
        protected IEnumerable<T> Live<T>() where T : Delegate
        {
            foreach (Delegate d in calls.ToArray())
                if (!(d.Target is Object o) || o) yield return (T)d;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in Live<UnityAction>()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Live<UnityAction<T0>>()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }

    public class PointerEventData : BaseEventData
    {
        public List<GameObject> hovered = new List<GameObject>();
        public Vector2 position;
        public GameObject pointerDrag, pointerPress;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public PointerEventData() : base(null) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
}
