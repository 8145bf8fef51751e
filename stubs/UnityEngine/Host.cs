// Stand-in for the Unity player loop as the host drives it: frames, scenes, pointer, keys, quitting (no rendering/audio/physics engine).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static float fixedAccum;
        public static string LastLoadedScene { get; private set; }
        public static string LastOpenedUrl { get; internal set; }

        public static void RunFrames(int n, float dt = 1f / 60f)
        {
            for (int i = 0; i < n; i++) Frame(dt);
        }

        public static void RunSeconds(float seconds, float dt = 1f / 60f) => RunFrames((int)Math.Ceiling(seconds / dt - 1e-4), dt);

        static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            Engine.RunStarts();
            float frameDelta = Time.deltaTime;
            // Fixed steps are not capped here, while Unity limits catch-up steps through
            // Time.maximumDeltaTime.
            for (fixedAccum += Time.deltaTime; fixedAccum >= Time.fixedDeltaTime; fixedAccum -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Engine.Broadcast("FixedUpdate");
                Engine.Resume(c => c.wait is WaitForFixedUpdate);
            }
            Time.deltaTime = frameDelta;
            // Triggers are checked once per frame after all fixed steps, whereas Unity sends
            // trigger messages inside each physics step.
            Physics2D.CheckTriggers();
            Engine.Broadcast("Update");
            Engine.Resume(Engine.ReadyInUpdate);
            Engine.RunInvokes();
            Engine.Broadcast("LateUpdate");
            Engine.Resume(c => c.wait is WaitForEndOfFrame);
            Engine.RunDestroys();
            Input.down = new HashSet<KeyCode>();
        }

        public static void Reset()
        {
            Engine.Clear();
            Physics2D.Clear();
            scenes.Clear();
            PlayerPrefs.DeleteAll();
            Input.down.Clear();
            Input.pressed.Clear();
            Input.mousePosition = Vector3.zero;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Screen.width = 1080;
            Screen.height = 1920;
            Application.platform = RuntimePlatform.Android;
            Time.frameCount = 0;
            fixedAccum = 0;
            Random.InitState(0);
            LastLoadedScene = LastOpenedUrl = null;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static void LoadScene(string name)
        {
            // An unregistered name still destroys the scene's root objects and is recorded, while
            // Unity logs an error and leaves the scene as it is.
            foreach (GameObject g in Engine.objects.ToList())
                if (g.transform.parent == null && !g.dontDestroy) Engine.DestroyNow(g);
            LastLoadedScene = name;
            if (scenes.TryGetValue(name, out Action build)) build();
        }

        public static void Quit() => SendAll("OnApplicationQuit");
        public static void Pause(bool paused) => SendAll("OnApplicationPause", paused);
        static void SendAll(string message, params object[] args)
        {
            foreach (GameObject g in Engine.objects.ToList())
                foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToList())
                    if (b.isActiveAndEnabled) Engine.Send(b, message, args);
        }

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;

        // The first object from target up its parents with an enabled handler of type T, and those handlers.
        static (GameObject, T[]) Handlers<T>(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] hs = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
                if (hs.Length > 0) return (t.gameObject, hs);
            }
            return (null, new T[0]);
        }

        static PointerEventData Data() => new PointerEventData(new EventSystem()) { position = Input.mousePosition };

        public static void PointerDown(GameObject target) => PointerDown(target, Data());
        static void PointerDown(GameObject target, PointerEventData e)
        {
            var (go, hs) = Handlers<IPointerDownHandler>(target);
            e.pointerPress = go;
            foreach (var h in hs) h.OnPointerDown(e);
        }

        public static void PointerUp(GameObject target) => PointerUp(target, Data());
        static void PointerUp(GameObject target, PointerEventData e)
        {
            foreach (var h in Handlers<IPointerUpHandler>(target).Item2) h.OnPointerUp(e);
        }

        public static void Click(GameObject target)
        {
            PointerEventData e = Data();
            PointerDown(target, e);
            PointerUp(target, e);
            var (go, hs) = Handlers<IPointerClickHandler>(target);
            e.pointerPress = go;
            // The click is sent even when the pointer-down handler sits on another object than the
            // click handler, where Unity sends no click.
            foreach (var h in hs) h.OnPointerClick(e);
        }

        public static void Drag(GameObject from, GameObject to)
        {
            PointerEventData e = Data();
            var (go, drags) = Handlers<IDragHandler>(from);
            e.pointerDrag = go;
            if (go != null) foreach (var h in Handlers<IBeginDragHandler>(go).Item2) h.OnBeginDrag(e);
            // The pointer passes over the source before it reaches the target.
            foreach (GameObject over in new[] { from, to })
            {
                e.hovered.Clear();
                for (Transform t = over.transform; t != null; t = t.parent) e.hovered.Add(t.gameObject);
                foreach (var h in drags) h.OnDrag(e);
            }
            foreach (var h in Handlers<IDropHandler>(to).Item2) h.OnDrop(e);
            if (go != null) foreach (var h in Handlers<IEndDragHandler>(go).Item2) h.OnEndDrag(e);
        }
    }
}
