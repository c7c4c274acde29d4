// Stand-in for SVGImporter's vector asset and its geometry (SVGAsset, SVGLayer, SVGShape, SVGPath); missing art is a blank asset.
using System;
using UnityEngine;

namespace SVGImporter
{
    public class SVGAsset : ScriptableObject
    {
        [SerializeField] private Bounds _bounds;
        [SerializeField] private Vector2 _pivotPoint = new Vector2(0.5f, 0.5f);
        [SerializeField] private SVGLayer[] _layers = new SVGLayer[0];

        public Bounds bounds { get { return _bounds; } }
        public Vector2 pivotPoint { get { return _pivotPoint; } }

        // A copy of the layers that a renderer may change without touching the asset.
        internal SVGLayer[] CopyLayers()
        {
            SVGLayer[] copy = new SVGLayer[_layers.Length];
            for (int i = 0; i < copy.Length; i++)
            {
                copy[i].name = _layers[i].name;
                copy[i].shapes = _layers[i].shapes == null ? null : Array.ConvertAll(_layers[i].shapes, s => new SVGShape { vertices = (Vector2[])s.vertices?.Clone() });
            }
            return copy;
        }
    }

    [Serializable]
    public struct SVGLayer
    {
        public string name;
        public SVGShape[] shapes;
    }

    [Serializable]
    public struct SVGShape
    {
        public Vector2[] vertices;

        public int vertexCount { get { return vertices == null ? 0 : vertices.Length; } }
    }

    [Serializable]
    public struct SVGPath
    {
        public Vector2[] points;
    }

    // A component that changes a renderer's layers while they are prepared.
    public interface ISVGModify
    {
    }
}
