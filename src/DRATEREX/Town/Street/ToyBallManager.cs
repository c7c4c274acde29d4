/*
 * ScriptableObject asset that maps each toy ball type to its pair of SVGs. Instance loads the
 * asset through ResourceManager at Managers/ToyBallManager on first access and caches it.
 * GetVisual then scans the array and returns the first entry whose type matches.
 */
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Street
{
    [CreateAssetMenu()]
    public class ToyBallManager : ScriptableObject
    {
        private static ToyBallManager instance;

        public static ToyBallManager Instance
        {
            get
            {
                if (instance == null)
                    instance = ResourceManager.GetObject<ToyBallManager>("Managers/ToyBallManager");

                return instance;
            }
        }

        [SerializeField] private ToyBallSVG[] toyBallSVGs = default;

        public static ToyBallSVG GetVisual(ToyBallType toyBallType)
        {
            for (int i = 0; i < Instance.toyBallSVGs.Length; i++)
            {
                if (Instance.toyBallSVGs[i].toyBallType == toyBallType)
                    return Instance.toyBallSVGs[i];
            }

            // With no match it returns a default struct whose SVG assets are null.
            return new ToyBallSVG();
        }

        [System.Serializable]
        public struct ToyBallSVG
        {
            public ToyBallType toyBallType;
            public SVGAsset svg1;
            public SVGAsset svg2;
        }
    }
}
