/*
 * One item card of the store: title, description, buy and video buttons, picture and sticker. Its
 * placement is a cell of the store's grid, a small item's size plus the gap; a greyed-out item
 * shows its cover. Recycled, it hides with its video button.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UIItem : MonoBehaviour, IUIItem
    {
        [SerializeField] private ItemSize _itemSize;
        [SerializeField] private UILabel _title;
        [SerializeField] private UILabel _description;
        [SerializeField] private UIButton _buyButton;
        [SerializeField] private UIButton _videoButton;
        [SerializeField] private UIImage _image;
        [SerializeField] private UISticker _sticker;
        [SerializeField] private GameObject _greyedOutCover;

        public string ID { get; set; }
        public ItemSize ItemSize => _itemSize;
        public IUILabel Title => _title;
        public IUILabel Description => _description;
        public IUIButton BuyButton => _buyButton;
        public IUIButton VideoButton => _videoButton;
        public IUIImage Image => _image;
        public IUISticker Sticker => _sticker;

        public bool GreyedOut
        {
            get { return _greyedOutCover.activeSelf; }
            set { _greyedOutCover.SetActive(value); }
        }

        public ItemPlacement Placement
        {
            set
            {
                var scale = UnityIAPUIHelper.IsLandscape() ? 1f : UnityIAPUIHelper.SmallItemScalePortrait;
                var cell = (UnityIAPUIHelper.SmallItemSize + UnityIAPUIHelper.GapBetweenItems) * scale;
                transform.localScale = Vector3.one * scale;
                GetComponent<RectTransform>().anchoredPosition = new Vector2(value.X * cell.x, -value.Y * cell.y);
            }
        }

        public void Initialize()
        {
            Recycle();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Recycle()
        {
            _videoButton.Hide();
            Hide();
        }

        public void ShowVideoButton()
        {
            _videoButton.Show();
        }
    }
}
