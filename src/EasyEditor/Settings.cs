/*
 * Compile-time display settings for the editor. As const values they are copied into calling code
 * when it is compiled, so changing one requires rebuilding those callers.
 */
using UnityEngine;

namespace EasyEditor
{
    public static class Settings
    {
        public enum RenderPosition
        {
            Above = 0, Below = 1
        }

        public const int indentation = 1; // Spaces (indentation) for each indent
        public const bool foldable = false; // Allow comments to fold/unfold
        public const RenderPosition commentRenderPosition = RenderPosition.Below;
        public const RenderPosition messageRenderPosition = RenderPosition.Below;
        public const bool inlineUnfolded = false; // Allow indent of folded texts
    }
}
