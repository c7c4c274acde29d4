/*
 * Drives a Unity store screen. Initialize must run first: it saves the camera depth, finds the
 * close and restore buttons and the no-internet indicator, and sorts every IUIItem under the
 * scrolling canvas into a large pool and a small pool. Show activates the view, forces a canvas
 * update, sizes the scroll content to reach the furthest in-use item and raises the camera to
 * depth 95; Hide puts the saved depth back. Content grows horizontally in landscape and vertically
 * in portrait. Interaction is switched on and off through the two graphic raycasters.
 */
using System.Collections;
using System.Collections.Generic;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.UI;
using Color = DRATEREX.IAP.Overlay.Data.Color;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityStoreUI : MonoBehaviour, IStoreUI
    {
        [SerializeField] GameObject _scrollingCanvas;
        [SerializeField] GraphicRaycaster _menuBarGraphicRaycaster;
        [SerializeField] GraphicRaycaster _scrollingViewGraphicRaycaster;
        [SerializeField] List<Image> _backgroundImages;
        [SerializeField] Camera _camera;
        /// <summary>
        /// This is captured in Initialize so Hide can restore it after Show has raised the depth to
        /// 95.
        /// </summary>
        float _originalCameraDepth;
        [SerializeField] ScrollView _scrollView;
        [SerializeField] RectTransform _scrollContentRect;
        [SerializeField] LoadingCircle _loadingAnimation;
        StoreUIController _controller;
        [SerializeField] UIItemInstantiator _smallItemInstantiator;
        [SerializeField] UIItemInstantiator _largeItemInstantiator;
        NoInternetIndicator _noInternetIndicator;

        /// <summary>
        /// This is true only when this object and all of its parents are active.
        /// </summary>
        public bool OnScreen => gameObject.activeInHierarchy;
        public IUIButton CloseButton { get; private set; }
        public IUIButton RestoreButton { get; private set; }
        public UIItemPool UILargeItemsPool { get; private set; }
        public UIItemPool UISmallItemsPool { get; private set; }


        #region IStoreUI

        public void UpdateLayout()
        {
            SetupScrollView();
        }

        /// <summary>
        /// The property is write-only: the color is converted once and then applied to every listed
        /// background image.
        /// </summary>
        public Color BackgroundColor
        {
            set
            {
                var backgroundColor = ColorConvertor.Convert(value);

                for (var i = _backgroundImages.Count; i-- > 0;)
                    _backgroundImages[i].color = backgroundColor;
            }
        }

        #endregion


        #region IUIView

        /// <summary>
        /// This must run before Show, UpdateLayout or HideRestoreButton, because the item pools and
        /// buttons they use are assigned here. Passing true makes the searches include inactive
        /// children.
        /// </summary>
        public void Initialize()
        {
            _originalCameraDepth = _camera.depth;
            CloseButton = GetComponentInChildren<CloseButton>(true);
            RestoreButton = GetComponentInChildren<RestoreButton>(true);
            _noInternetIndicator = GetComponentInChildren<NoInternetIndicator>(true);

            SetUpItemPools();
        }

        public void EnableInteraction()
        {
            _menuBarGraphicRaycaster.enabled = true;
            _scrollingViewGraphicRaycaster.enabled = true;
        }

        public void DisableInteraction()
        {
            _menuBarGraphicRaycaster.enabled = false;
            _scrollingViewGraphicRaycaster.enabled = false;
        }

        #endregion


        #region ItemPools

        void SetUpItemPools()
        {
            // The search includes inactive children. Each item is initialized before its ItemSize
            // is read, and any size other than Large goes to the small pool.
            var iUiItems = _scrollingCanvas.GetComponentsInChildren<IUIItem>(true);
            var smallUIItems = new List<IUIItem>();
            var largeUIItems = new List<IUIItem>();

            foreach (var iUiItem in iUiItems)
            {
                iUiItem.Initialize();
                if (iUiItem.ItemSize == ItemSize.Large)
                    largeUIItems.Add(iUiItem);
                else
                    smallUIItems.Add(iUiItem);
            }

            UILargeItemsPool = new UIItemPool(largeUIItems.ToArray(), _largeItemInstantiator);
            UISmallItemsPool = new UIItemPool(smallUIItems.ToArray(), _smallItemInstantiator);
        }

        #endregion


        public void Show()
        {
            gameObject.SetActive(true);
            _scrollingCanvas.SetActive(true);
            // Forcing the canvases to update recalculates the layout before SetupScrollView reads
            // the items' anchored positions.
            Canvas.ForceUpdateCanvases();
            SetupScrollView(true);
            // A higher depth makes this camera render after cameras with lower depth, so the store
            // draws over them.
            _camera.depth = 95;
        }

        /// <summary>
        /// In landscape the content width becomes the furthest item's width plus its x plus
        /// GapBetweenItems.x; for an item at x 1200 with width 300 and a gap of 20, the width is
        /// 1520. In portrait the content height becomes the furthest position plus
        /// SmallItemScalePortrait times the item height plus GapBetweenItems.y.
        /// </summary>
        void SetupScrollView(bool resetPosition = false)
        {
            var extremeSmallPosition = 0f;
            var extremeSmallItem =
                GetExtremePositionObject(UISmallItemsPool.InUse(), out extremeSmallPosition);

            var extremeLargePosition = 0f;
            var extremeLargeItem =
                GetExtremePositionObject(UILargeItemsPool.InUse(), out extremeLargePosition);

            IUIItem extremeItem;
            float extremePosition;
            // On a tie the small item wins. If both pools have no in-use item beyond position 0,
            // both positions stay 0 and extremeItem is null.
            if (extremeSmallPosition < extremeLargePosition)
            {
                extremePosition = extremeLargePosition;
                extremeItem = extremeLargeItem;
            }
            else
            {
                extremePosition = extremeSmallPosition;
                extremeItem = extremeSmallItem;
            }


            // A null item casts to null, so the content size is left unchanged when no item was
            // found.
            var extremeItemComponent = (MonoBehaviour) extremeItem;
            if (extremeItemComponent != null)
            {
                if (UnityIAPUIHelper.IsLandscape())
                {
                    _scrollContentRect.sizeDelta =
                        new Vector2(
                            extremeItemComponent.GetComponent<RectTransform>().sizeDelta.x + extremePosition +
                            UnityIAPUIHelper.GapBetweenItems.x,
                            _scrollContentRect.sizeDelta.y);
                }
                else
                {
                    _scrollContentRect.sizeDelta = new Vector2(_scrollContentRect.sizeDelta.x,
                        extremePosition + UnityIAPUIHelper.SmallItemScalePortrait *
                        (extremeItemComponent.GetComponent<RectTransform>().sizeDelta.y +
                         UnityIAPUIHelper.GapBetweenItems.y));
                }
            }

            // A coroutine can only start on an active object. While the view is inactive, the
            // scroll view is not reinitialized here; when it is active, initialization waits one
            // frame after the new size is set.
            if (gameObject.activeInHierarchy)
                StartCoroutine(InitializeScrollViewNextFrame(resetPosition));
        }

        IEnumerator InitializeScrollViewNextFrame(bool resetPosition)
        {
            yield return null;
            _scrollView.Initialize(resetPosition);
        }

        /// <summary>
        /// In portrait the y value is negated, because items further down have more negative
        /// anchored y. Items at -100 and -450 become 100 and 450, and the second is chosen. Only
        /// positions strictly above 0 count, and among equal positions the first one found is kept.
        /// </summary>
        IUIItem GetExtremePositionObject(IEnumerable<IUIItem> items, out float extremePosition)
        {
            extremePosition = 0;
            IUIItem extremeItem = null;

            foreach (var item in items)
            {
                var y = UnityIAPUIHelper.IsLandscape()
                    ? ((MonoBehaviour) item).GetComponent<RectTransform>().anchoredPosition.x
                    : -((MonoBehaviour) item).GetComponent<RectTransform>().anchoredPosition.y;

                if (y > extremePosition)
                {
                    extremePosition = y;
                    extremeItem = item;
                }
            }

            return extremeItem;
        }

        public void Hide()
        {
            // The scroll view is deactivated before the object is disabled.
            _scrollView.Deactivate();
            gameObject.SetActive(false);
            _scrollingCanvas.SetActive(false);
            _camera.depth = _originalCameraDepth;
        }

        public void ShowNoInternetIndicator()
        {
            _noInternetIndicator.gameObject.SetActive(true);
        }

        public void HideNoInternetIndicator()
        {
            _noInternetIndicator.gameObject.SetActive(false);
        }

        public void ShowLoadingAnimation()
        {
            _loadingAnimation.Play();
        }

        public void HideLoadingAnimation()
        {
            _loadingAnimation.Stop();
        }

        public void HideRestoreButton()
        {
            ((MonoBehaviour) RestoreButton).gameObject.SetActive(false);
        }

        /// <summary>
        /// The video is opened through Application.OpenURL, which hands the URL to the system
        /// instead of playing it inside this view.
        /// </summary>
        public void PlayVideo(string videoURL)
        {
            Application.OpenURL(videoURL);
        }

        void Update()
        {
            HandleAndroidBackButton();
        }

        /// <summary>
        /// Unity reports the Android back button as KeyCode.Escape. Update only runs while this
        /// object is active, and going through CloseButton.Click makes Back behave like tapping the
        /// close button.
        /// </summary>
        void HandleAndroidBackButton()
        {
            if (Input.GetKeyDown(KeyCode.Escape)) CloseButton.Click();
        }
    }
}
