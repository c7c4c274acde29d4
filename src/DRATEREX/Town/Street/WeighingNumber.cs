/*
 * Shows a number on up to three SVG digit renderers, each taking the digit asset indexed by its
 * own character of the string.
 */
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class WeighingNumber : MonoBehaviour
    {
        [SerializeField] private SVGAsset[] numberAssets;

        [SerializeField] SVGRenderer number1;

        [SerializeField] SVGRenderer number2;

        [SerializeField] SVGRenderer number3;

        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Positions are fixed: number2 always reads the second character even when number1 is
        /// null, so the string needs a character for each assigned slot; "042" shows assets 0, 4
        /// and 2.
        /// </summary>
        public void UpdateWithNumber(string strNumber)
        {
            if (number1 != null)
            {
                int firstNumber = int.Parse(strNumber.Substring(0, 1));
                number1.gameObject.SetActive(true);
                number1.vectorGraphics = numberAssets[firstNumber];
            }
            if (number2 != null)
            {
                int secondNumber = int.Parse(strNumber.Substring(1, 1));
                number2.gameObject.SetActive(true);
                number2.vectorGraphics = numberAssets[secondNumber];
            }
            if (number3 != null)
            {
                int thirdNumber = int.Parse(strNumber.Substring(2, 1));
                number3.gameObject.SetActive(true);
                number3.vectorGraphics = numberAssets[thirdNumber];
            }
        }
    }
}
