/*
 * Contracts for vector-graphics rendering. ISVGRenderer exposes the asset being drawn, a
 * preparation callback, a manual UpdateRenderer hook and a list of modifiers, while ISVGShape
 * exposes path geometry. In SVGAssetFormat, Opaque is 0 and therefore the default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace SVGImporter
{
    public enum SVGAssetFormat
    {
        Opaque,
        Transparent,
        uGUI
    }

    public interface ISVGRenderer
    {
        // Callback delegate informing if the vector graphics is being prepared for rendering
        // This is useful, for example, to invert the _Y of the path at runtime only one time
        // without having to set the isPrepared flag to false continuously
        Action<SVGLayer[], SVGAsset, bool> OnPrepareForRendering {
            get;
            set;
        }
        // When manually modifying a prepared path, call this to update the mesh
        // since the renderer cannot know about changes in the layer's pathProps
        void UpdateRenderer();

        // The asset that's currently being rendered by this renderer
        SVGAsset vectorGraphics { get; }

        // Last frame this renderer was updated
        int lastFrameChanged { get; }

        // Modifiers support
        void AddModifier(ISVGModify modifier);
        /// <summary>
        /// Adding and removing take the same ISVGModify instance, so keep a reference to any
        /// modifier you may need to remove later.
        /// </summary>
        void RemoveModifier(ISVGModify modifier);
        List<ISVGModify> modifiers { get; }
    }

    public interface ISVGShape
    {
        SVGPath[] shape { get; }
    }
}
