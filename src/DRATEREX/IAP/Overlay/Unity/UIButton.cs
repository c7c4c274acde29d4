/*
 * A button of the overlay's views: a tap on its UI Button calls Click; ButtonData colours its
 * background and fills its label.
 */
using System;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UIButton : MonoBehaviour, IUIButton
    {
        [SerializeField] private Image _background;
        [SerializeField] private UILabel _label;
        private ButtonData _buttonData;

        public Action Click { get; set; }

        public ButtonData ButtonData
        {
            get { return _buttonData; }
            // The value must not be null, since the setter reads its colour and label data at
            // once.
            set
            {
                _buttonData = value;
                _background.color = ColorConvertor.Convert(value.BackgroundColor);
                _label.LabelData = value.LabelData;
            }
        }

        private void Awake()
        {
            // The listener is added in Awake, so the UI Button component must sit on the same
            // GameObject.
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            // Without a Click handler a tap does nothing.
            if (Click != null)
                Click();
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Show and Hide switch the whole GameObject, so a hidden button also stops updating.
        /// </summary>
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
