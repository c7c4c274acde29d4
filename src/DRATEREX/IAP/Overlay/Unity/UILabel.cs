/*
 * A text of an item view, filled and coloured from LabelData.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    /// <summary>
    /// Copies LabelData onto the Text component on the same GameObject, which is looked up again on
    /// every assignment.
    /// </summary>
    public class UILabel : MonoBehaviour, IUILabel
    {
        private LabelData _labelData;

        public LabelData LabelData
        {
            get { return _labelData; }
            set
            {
                // A null LabelData is stored here and then throws on the next lines, because its
                // Text and TextColor are read right away.
                _labelData = value;
                var text = GetComponent<Text>();
                text.text = value.Text;
                // The colour is passed through ColorConvertor.Convert before it reaches
                // Text.color.
                text.color = ColorConvertor.Convert(value.TextColor);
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
