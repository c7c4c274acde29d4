/*
 * Gives a character a random look by swapping the head, face, front-hair and rear-hair SVG
 * graphics and the hair colour. The picks come from tables of every value of the animal, face,
 * hair and colour enums. Setup must run first, because it fills the tables that
 * ChangeVisualRandomly indexes. Each pick remembers its last index, so consecutive calls never
 * repeat the same animal, hair or colour.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
    public class StreetPoliceStationFaceHelper : MonoBehaviour
    {
        [SerializeField]
        private SVGRenderer head;
        [SerializeField]
        private SVGRenderer face;
        [SerializeField]
        private SVGRenderer frontHair;
        [SerializeField]
        private SVGRenderer rearHair;

        private AnimalType[] animalTypes;
        private AnimalFaceType[] faceTypes;
        private AnimalHairType[] hairTypes;
        private AnimalHairColorType[] colorTypes;
        /// <summary>
        /// Last index picked from each table. It stays -1 until the first pick, so the first roll
        /// may land on any index.
        /// </summary>
        private int currentAnimalIndex = -1;
        private int currentHairIndex = -1;
        private int currentColorIndex = -1;
        private int currentBackgroundIndex = -1;

        public void Setup()
        {
            this.animalTypes = System.Enum.GetValues(typeof(AnimalType)) as AnimalType[];
            this.faceTypes = System.Enum.GetValues(typeof(AnimalFaceType)) as AnimalFaceType[];
            this.hairTypes = System.Enum.GetValues(typeof(AnimalHairType)) as AnimalHairType[];
            this.colorTypes = System.Enum.GetValues(typeof(AnimalHairColorType)) as AnimalHairColorType[];
        }

        public void ChangeVisualRandomly()
        {
            var animalType = GetRandomAssetType(ref currentAnimalIndex, animalTypes);
            var animalSvg = AnimalPartsManager.GetSVG(animalType);
            if(animalSvg != null)
            {
                head.vectorGraphics = animalSvg.GetBodyPart(AnimalPartType.Head);
                // This index is local and starts at -1 on every call, so the face may repeat the
                // previous one.
                var currentFaceIndex = -1;
                var faceType = GetRandomAssetType(ref currentFaceIndex, faceTypes);
                face.vectorGraphics = animalSvg.GetFace(faceType);
            }

            var hairType = GetRandomAssetType(ref currentHairIndex, hairTypes);
            // Default hair resolves to the animal's own hair type. If the animal has no SVG data,
            // Default is passed on unchanged.
            if (hairType == AnimalHairType.Default && animalSvg != null)
            {
                hairType = animalSvg.DefaultHairType;
            }
            var animalHairData = AnimalPartsManager.Instance.GetHairData(hairType);
            if( animalHairData != null)
            {
                frontHair.vectorGraphics = animalHairData.FrontHairSVG;
                rearHair.vectorGraphics = animalHairData.BackHairSVG;
                // Front-hair height depends on the animal, so only Y is replaced and X and Z are
                // kept.
                frontHair.transform.localPosition = frontHair.transform.localPosition.CopyChangeY(animalHairData.GetFrontHairHeight(animalType));
            }

            var hairColorType = GetRandomAssetType(ref currentColorIndex, colorTypes);
            var hairColor = AnimalPartsManager.Instance.GetHairColorData(hairColorType);
            this.frontHair.color = hairColor;
            this.rearHair.color = hairColor;
        }

        private T GetRandomAssetType<T>(ref int currentIndex, T[] table)
        {
            currentIndex = GetRandomIndex(currentIndex, table.Length);
            return table[currentIndex];
        }

        private int GetRandomIndex(int currentIndex, int tableLength)
        {
            // Re-rolls until the result differs from currentIndex; Random.Range excludes the upper
            // bound. Example: with length 3 and current index 1, the result is 0 or 2. With a
            // single entry the loop stops after one roll, so it cannot spin forever.
            var nextIndex = 0;
            do
            {
                nextIndex = Random.Range(0, tableLength);
            } while (nextIndex == currentIndex && tableLength > 1);
            return nextIndex;
        }
    }
}
