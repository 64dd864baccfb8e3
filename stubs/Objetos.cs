// Stand-in for the Unity engine, not Unity itself: the objects, components and transforms that
// the game's scripts call, computed from the objects (RectTransform with Unity's anchor geometry).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Destroyed => destroyed;

        public static implicit operator bool(Object o) => o != null && !o.Destroyed;

        // Clones the whole tree: serialized fields are copied, references inside the tree point
        // at the clones, and the root's name gets "(Clone)".
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(original, map);
            clone.name += "(Clone)";
            foreach (var par in map.Where(p => p.Key is Component))
                for (Type t = par.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
                        {
                            object v = f.GetValue(par.Key);
                            f.SetValue(par.Value, v is Object o && map.TryGetValue(o, out Object c) ? c : v);
                        }
            clone.transform.SetParent(parent, worldPositionStays);
            return clone;
        }

        static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name, g.transform.GetType()) { tag = g.tag };
            c.SetActive(g.activeSelf);
            map[g] = c;
            map[g.transform] = c.transform;
            foreach (Component comp in g.components.Skip(1)) map[comp] = c.AddComponent(comp.GetType());
            foreach (Transform child in g.transform.children) Clone(child.gameObject, map).transform.SetParent(c.transform, false);
            return c;
        }

        // Destroyed at the end of the frame, as in Unity.
        public static void Destroy(Object obj) => Engine.toDestroy.Add(obj);

        /// <summary>
        /// Only a GameObject is destroyed here, and a component passed in is left in place, unlike
        /// Unity, which removes the component from its object.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject g && !g.destroyed)
            {
                g.transform.SetParent(null, false);
                g.MarkDestroyed();
            }
        }

        /// <summary>
        /// Only a GameObject is accepted, and the cast throws for a component, unlike Unity, which
        /// keeps that component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// No Awake is called on the new component, unlike Unity, which calls it at once when the
        /// object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Active objects of the loaded scenes only: assets and inactive objects are not found.
        public static GameObject Find(string name) => Engine.Scene<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

        internal void MarkDestroyed()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Destroyed => gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T c) return c;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            if (GetComponent<T>() is T c) return c;
            foreach (Transform child in transform.children)
                if (child.GetComponentInChildren<T>() is T d) return d;
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        public Vector3 localScale = Vector3.one;
        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are matched, by whole name, whereas Unity also accepts a path with
        /// slashes.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public virtual Vector3 localPosition { get => local; set => local = value; }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        // World = parent's world + parent's scale x local; no rotation.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 d = value - parent.position, s = parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition, sizeDelta = new Vector2(100, 100);
        float z;

        Rect parentRect => parent is RectTransform p ? p.rect : default;
        Vector2 anchorPoint => parentRect.min + Vector2.Scale(parentRect.size, anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot));

        public Rect rect
        {
            get
            {
                Vector2 s = Vector2.Scale(parentRect.size, anchorMax - anchorMin) + sizeDelta;
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }

        public override Vector3 localPosition
        {
            get { Vector2 p = anchorPoint + anchoredPosition; return new Vector3(p.x, p.y, z); }
            set { anchoredPosition = (Vector2)value - anchorPoint; z = value.z; }
        }

        // Setting one corner moves that edge only.
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 s = sizeDelta;
            s[i] = size - parentRect.size[i] * (anchorMax[i] - anchorMin[i]);
            sizeDelta = s;
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 s = lossyScale, p = position;
            for (int i = 0; i < 4; i++)
            {
                float x = i >= 2 ? r.x + r.width : r.x, y = i == 1 || i == 2 ? r.y + r.height : r.y;
                fourCornersArray[i] = new Vector3(p.x + x * s.x, p.y + y * s.y, p.z);
            }
        }
    }
}
