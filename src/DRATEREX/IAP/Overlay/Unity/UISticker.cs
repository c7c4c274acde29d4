/*
 * The sticker of an item view: shown when enabled in StickerData, with its colour and label.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    /// <summary>
    /// Applies StickerData to a background Image and a child UILabel, and lets the data decide
    /// whether the sticker is visible.
    /// </summary>
    public class UISticker : MonoBehaviour, IUISticker
    {
        [SerializeField] private Image _background;
        [SerializeField] private UILabel _label;
        private StickerData _stickerData;

        public StickerData StickerData
        {
            get { return _stickerData; }
            set
            {
                _stickerData = value;
                _background.color = ColorConvertor.Convert(value.BackgroudColor);
                // Passing the data on sets the child label's text and colour through that label's
                // own setter.
                _label.LabelData = value.LabelData;
                // Visibility follows IsEnable, so assigning StickerData can hide a sticker that
                // Show made visible; the colour and label are still updated while it is hidden.
                gameObject.SetActive(value.IsEnable);
            }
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
