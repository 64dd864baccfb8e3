// Stand-in for Unity's UI and event system, not Unity itself: images, buttons, layout and
// scroll data, the graphic raycaster and the pointer handler interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() { foreach (Action call in calls.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public Vector2 normalizedPosition;
    }

    public class GraphicRaycaster : Behaviour
    {
        // Every active, enabled Image under this canvas whose world rect holds the pointer,
        // topmost (drawn last) first. The canvas covers the screen, centred on the world's origin.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Vector2 p = eventData.position - new Vector2(Screen.width / 2f, Screen.height / 2f);
            var c = new Vector3[4];
            foreach (Image image in Engine.Scene<Image>().Where(i => i.enabled && i.GetComponentInParent<GraphicRaycaster>() == this).Reverse())
            {
                ((RectTransform)image.transform).GetWorldCorners(c);
                if (p.x >= c[0].x && p.x <= c[2].x && p.y >= c[0].y && p.y <= c[2].y)
                    resultAppendList.Add(new RaycastResult { gameObject = image.gameObject });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public bool isValid => gameObject != null;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
