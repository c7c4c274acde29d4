// Stand-in for SVGImporter's SVGFrameAnimator: shows one of its frames on the SVGRenderer beside it.
using UnityEngine;

namespace SVGImporter
{
    [RequireComponent(typeof(SVGRenderer))]
    public class SVGFrameAnimator : MonoBehaviour
    {
        public SVGAsset[] frames = new SVGAsset[0];
        [SerializeField] private int _frameIndex;

        public int frameIndex
        {
            get { return _frameIndex; }
            set
            {
                _frameIndex = value;
                if (frames.Length > 0) GetComponent<SVGRenderer>().vectorGraphics = frames[Mathf.Clamp(value, 0, frames.Length - 1)];
            }
        }
    }
}
