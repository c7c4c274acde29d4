/*
 * Scrolls the store's content with a finger moving on the screen, sideways in landscape and up and
 * down in portrait, no further than the content reaches. Deactivated, it ignores touches.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class ScrollView : MonoBehaviour
    {
        [SerializeField] private RectTransform _content;
        private bool _active;

        public void Initialize(bool resetPosition)
        {
            _active = true;
            if (resetPosition)
                _content.anchoredPosition = Vector2.zero;
        }

        public void Deactivate()
        {
            _active = false;
        }

        private void Update()
        {
            if (!_active || Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Moved)
                return;

            var overflow = _content.sizeDelta - GetComponent<RectTransform>().sizeDelta;
            var position = _content.anchoredPosition + Input.GetTouch(0).deltaPosition;
            _content.anchoredPosition = UnityIAPUIHelper.IsLandscape()
                ? new Vector2(Mathf.Clamp(position.x, Mathf.Min(0f, -overflow.x), 0f), 0f)
                : new Vector2(0f, Mathf.Clamp(position.y, 0f, Mathf.Max(0f, overflow.y)));
        }
    }
}
