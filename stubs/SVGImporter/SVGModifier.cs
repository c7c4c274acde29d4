// Stand-in for SVGImporter's SVGModifier: hooks a modifier into the renderer on the same object; unless manualUpdate is set it re-prepares the renderer each frame.
using UnityEngine;

namespace SVGImporter
{
    public abstract class SVGModifier : MonoBehaviour, ISVGModify
    {
        public bool manualUpdate;

        protected ISVGRenderer svgRenderer;

        protected abstract void PrepareForRendering(SVGLayer[] layers, SVGAsset svgAsset, bool force);

        protected virtual void OnEnable()
        {
            svgRenderer = GetComponent<ISVGRenderer>();
            if (svgRenderer == null) return;
            svgRenderer.AddModifier(this);
            svgRenderer.OnPrepareForRendering += PrepareForRendering;
            svgRenderer.UpdateRenderer();
        }

        protected virtual void OnDisable()
        {
            if (svgRenderer == null) return;
            svgRenderer.OnPrepareForRendering -= PrepareForRendering;
            svgRenderer.RemoveModifier(this);
            svgRenderer.UpdateRenderer();
        }

        protected virtual void LateUpdate()
        {
            if (!manualUpdate && svgRenderer != null) svgRenderer.UpdateRenderer();
        }
    }
}
