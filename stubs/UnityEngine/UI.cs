// Stand-in for the Unity engine (EventSystems and UI; touches on UI graphics reach pointer handlers).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModule = eventSystem; }
        internal EventSystem currentInputModule;
        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public int clickCount { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour { }

    public abstract class BaseRaycaster : UIBehaviour { }

    // Sends the touches of each frame to the topmost UI graphic under them.
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        readonly Dictionary<int, PointerEventData> pressed = new Dictionary<int, PointerEventData>();

        protected virtual void OnEnable() => current = this;
        protected virtual void OnDisable() { if (current == this) current = null; }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId)
        {
            if (pointerId < 0) return GraphicRaycaster.Hit(Input.mousePosition) != null;
            return Input.touches.Any(t => t.fingerId == pointerId && GraphicRaycaster.Hit(t.position) != null);
        }

        /// <summary>
        /// Only touches are read, so mouse input never raises pointer events in this stub, unlike
        /// Unity's StandaloneInputModule. Enter, exit and drag events are not sent.
        /// </summary>
        protected virtual void Update()
        {
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    GameObject hit = GraphicRaycaster.Hit(t.position);
                    var data = new PointerEventData(this) { pointerId = t.fingerId, position = t.position, pressPosition = t.position, pointerEnter = hit };
                    data.pointerPress = Send<IPointerDownHandler>(hit, h => h.OnPointerDown(data)) ?? Handler<IPointerClickHandler>(hit);
                    pressed[t.fingerId] = data;
                }
                else if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && pressed.Remove(t.fingerId, out PointerEventData data))
                {
                    data.position = t.position;
                    data.delta = t.deltaPosition;
                    Send<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                    GameObject up = Handler<IPointerClickHandler>(GraphicRaycaster.Hit(t.position));
                    if (t.phase == TouchPhase.Ended && up != null && up == data.pointerPress)
                    {
                        data.clickCount = 1;
                        Send<IPointerClickHandler>(up, h => h.OnPointerClick(data));
                    }
                }
            }
        }

        /// <summary>
        /// Walks up from go to the first object with a component of type T, whether that component
        /// is enabled or not. Unity's ExecuteEvents counts only components whose Behaviour is
        /// active and enabled, so a disabled handler can take the event here.
        /// </summary>
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go?.transform; t != null; t = t.parent)
                if (t.GetComponent<T>() != null) return t.gameObject;
            return null;
        }
        static GameObject Send<T>(GameObject go, Action<T> call) where T : class
        {
            GameObject target = Handler<T>(go);
            if (target != null) foreach (T h in target.GetComponents<T>()) call(h);
            return target;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();

        // The graphic's rectangle in screen pixels.
        internal Rect ScreenRect()
        {
            var corners = new Vector3[4];
            if (rectTransform == null) return Rect.zero;
            rectTransform.GetWorldCorners(corners);
            Canvas c = canvas;
            Camera cam = c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera ?? Camera.main;
            if (cam != null) for (int i = 0; i < 4; i++) corners[i] = cam.WorldToScreenPoint(corners[i]);
            Vector2 min = Vector2.Min(corners[0], corners[2]), max = Vector2.Max(corners[0], corners[2]);
            return new Rect(min, max - min);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        public virtual string text { get => m_Text; set => m_Text = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// Every CanvasGroup above counts here. Unity stops climbing at a group whose
        /// ignoreParentGroups is set, so an outer non-interactable group can block interaction in
        /// this stub where Unity would not.
        /// </summary>
        public bool IsInteractable() => m_Interactable && GetComponentsInParent<CanvasGroup>().All(g => g.interactable);
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) m_OnClick.Invoke();
        }
    }

    // Finds the topmost raycast-target graphic under a screen point, on canvases with an enabled raycaster.
    public class GraphicRaycaster : BaseRaycaster
    {
        internal static GameObject Hit(Vector2 screen)
        {
            foreach (GraphicRaycaster r in FindObjectsOfType<GraphicRaycaster>().Where(r => r.enabled)
                         .OrderByDescending(r => r.GetComponent<Canvas>()?.sortingOrder ?? 0))
            {
                // blocksRaycasts is checked on every CanvasGroup above the graphic. Unity stops at
                // a group with ignoreParentGroups set, so an outer group can hide graphics here
                // that Unity would still hit.
                Graphic top = r.GetComponentsInChildren<Graphic>().Where(g => g.enabled && g.raycastTarget
                        && g.GetComponentsInParent<CanvasGroup>().All(cg => cg.blocksRaycasts) && g.ScreenRect().Contains(screen))
                    .LastOrDefault();
                if (top != null) return top.gameObject;
            }
            return null;
        }
    }
}
