/*
 * The picture of an item view: shows the loaded sprite, and a spinner while it loads.
 */
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    /// <summary>
    /// Shows whatever ImageContent holds through the Image component on the same GameObject, and
    /// runs the serialized loading circle while a load is in progress.
    /// </summary>
    public class UIImage : MonoBehaviour, IUIImage
    {
        [SerializeField] private LoadingCircle _loadingCircle;
        private object _imageContent;

        public string ImageURL { get; set; }

        public object ImageContent
        {
            get { return _imageContent; }
            set
            {
                _imageContent = value;
                // The `as Sprite` cast yields null for any content that is not a Sprite, so such
                // content clears the shown picture while ImageContent still returns the stored
                // object.
                GetComponent<Image>().sprite = value as Sprite;
            }
        }

        /// <summary>
        /// InformLoadStarted and InformLoadEnded only start and stop the circle; they neither touch
        /// ImageContent nor check that they are called in pairs.
        /// </summary>
        public void InformLoadStarted()
        {
            _loadingCircle.Play();
        }

        public void InformLoadEnded()
        {
            _loadingCircle.Stop();
        }

        public void Initialize()
        {
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
