/*
 * Mirrors SVG geometry horizontally before rendering. It negates the x of every vertex in every
 * shape of every layer, flipping the image about its local x=0 line. manualUpdate is set after the
 * flip and cleared again when the component is disabled.
 */
using UnityEngine;

namespace SVGImporter {
    [ExecuteInEditMode]
    [RequireComponent(typeof(ISVGRenderer))]
    [AddComponentMenu("Rendering/SVG Modifiers/Flip Modifier", 22)]
    public class SVGFlipModifier : SVGModifier {

        protected override void OnDisable() {
            // Cleared before the base OnDisable runs.
            manualUpdate = false;
            base.OnDisable();
        }

        protected override void PrepareForRendering (SVGLayer[] layers, SVGAsset svgAsset, bool force) {
            if (layers == null) {
                return;
            }

            for (int i = 0, icount = layers.Length; i < icount; i++) {
                // A null layers array exits early, and layers without shapes are skipped.
                if (layers [i].shapes == null) {
                    continue;
                }
                for (int j = 0, jcount = layers [i].shapes.Length; j < jcount; j++) {
                    // Only the first vertexCount entries of each shape are flipped. Example:
                    // (3,-2) becomes (-3,-2).
                    for (int k = 0, kcount = layers[i].shapes[j].vertexCount; k < kcount; k++) {
                        var orignal = layers [i].shapes [j].vertices [k];
                        layers [i].shapes [j].vertices [k] = new Vector2(-orignal.x, orignal.y);
                    }
                }
            }

            manualUpdate = true;
        }
    }
}
