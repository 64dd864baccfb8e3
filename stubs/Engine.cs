// Stand-in for the Unity engine's player loop, not Unity itself: the host's side. A frame loads
// the scene asked for, calls Start once on every new component of an active object, steps the
// coroutines and advances time by 1/60 s. The pointer turns screen points into pointer events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int due)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static GameObject pressed;
        static IPointerEnterHandler hovered;

        /// <summary>Builders of the scenes, by name; LoadScene runs one at the next frame.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        internal static string pendingScene;
        public static int frameCount;

        /// <summary>Components of the active objects of the loaded scenes, in drawing order.</summary>
        public static IEnumerable<T> Scene<T>() => Roots().SelectMany(Tree).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        static List<GameObject> Roots() => objects.Where(o => o.transform.parent == null && !o.asset).ToList();

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        public static void Frame()
        {
            if (pendingScene != null)
            {
                foreach (GameObject g in Roots().Where(o => !o.kept)) Object.DestroyImmediate(g);
                sceneName = pendingScene;
                pendingScene = null;
                scenes[sceneName]();
            }
            foreach (MonoBehaviour m in Scene<MonoBehaviour>().Where(m => !m.started && m.enabled).ToList())
            {
                m.started = true;
                Call(() => m.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, null));
            }
            foreach (var c in coroutines.Where(c => frameCount >= c.due).ToList())
            {
                coroutines.Remove(c);
                Step(c.owner, c.routine);
            }
            foreach (Object o in toDestroy) Object.DestroyImmediate(o);
            toDestroy.Clear();
            frameCount++;
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        // A coroutine runs while its object lives and is active: yield 0 waits a frame,
        // WaitForSeconds waits as many frames as that many seconds take.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            if (owner && owner.gameObject.activeInHierarchy) Call(() => more = routine.MoveNext());
            if (more) coroutines.Add((owner, routine, frameCount + (routine.Current is WaitForSeconds w ? Math.Max(1, (int)Math.Ceiling(w.seconds * 60 - 0.001)) : 1)));
        }

        /// <summary>Ends every scene object, kept ones too, and every coroutine; assets stay.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Roots()) Object.DestroyImmediate(g);
            coroutines.Clear();
            toDestroy.Clear();
            pendingScene = null;
            pressed = null;
            hovered = null;
        }

        // A script's exception is logged and the game goes on, as in Unity.
        static void Call(Action call)
        {
            try { call(); }
            catch (Exception e) { Console.WriteLine(e is TargetInvocationException t ? t.InnerException : e); }
        }

        static PointerEventData Event(Vector2 screenPoint)
        {
            Input.mousePosition = screenPoint;
            return new PointerEventData { position = screenPoint };
        }

        static GameObject TopHit(PointerEventData e)
        {
            var hits = new List<RaycastResult>();
            foreach (GraphicRaycaster r in Scene<GraphicRaycaster>().ToList()) r.Raycast(e, hits);
            return hits.FirstOrDefault().gameObject;
        }

        /// <summary>The first handler up from the topmost hit takes the press; an image without
        /// one above it takes the press and so blocks what lies under it.</summary>
        public static void PointerDown(Vector2 screenPoint)
        {
            PointerEventData e = Event(screenPoint);
            Transform hit = TopHit(e)?.transform;
            IPointerDownHandler handler = hit?.GetComponentInParent<IPointerDownHandler>();
            pressed = (handler as Component)?.gameObject ?? hit?.GetComponentInParent<Button>()?.gameObject;
            if (handler != null) Call(() => handler.OnPointerDown(e));
        }

        public static void PointerMove(Vector2 screenPoint)
        {
            PointerEventData e = Event(screenPoint);
            IPointerEnterHandler over = TopHit(e)?.transform.GetComponentInParent<IPointerEnterHandler>();
            if (over != hovered)
            {
                if (hovered is IPointerExitHandler exit && (hovered as Component)) Call(() => exit.OnPointerExit(e));
                hovered = over;
                if (over != null) Call(() => over.OnPointerEnter(e));
            }
            IDragHandler drag = pressed ? pressed.GetComponent<IDragHandler>() : null;
            if (drag != null) Call(() => drag.OnDrag(e));
        }

        /// <summary>OnPointerUp goes to the pressed object; a click when down and up fall on the
        /// same interactable Button.</summary>
        public static void PointerUp(Vector2 screenPoint)
        {
            PointerEventData e = Event(screenPoint);
            GameObject was = pressed;
            pressed = null;
            if (!was) return;
            IPointerUpHandler up = was.GetComponent<IPointerUpHandler>();
            if (up != null) Call(() => up.OnPointerUp(e));
            Button button = was.GetComponent<Button>();
            if (button && button.interactable && TopHit(e)?.transform.GetComponentInParent<Button>() == button) Call(button.onClick.Invoke);
        }
    }
}
