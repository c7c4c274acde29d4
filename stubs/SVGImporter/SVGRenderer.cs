// Stand-in for SVGImporter's SVGRenderer: draws nothing, but keeps asset, colour and sorting and prepares a copy of the asset's layers for its modifiers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SVGImporter
{
    public class SVGRenderer : MonoBehaviour, ISVGRenderer
    {
        [SerializeField] private SVGAsset _vectorGraphics;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private int _sortingLayerID;
        [SerializeField] private int _sortingOrder;

        private readonly List<ISVGModify> _modifiers = new List<ISVGModify>();
        private int _lastFrameChanged;

        public Action<SVGLayer[], SVGAsset, bool> OnPrepareForRendering { get; set; }

        // The asset's layers as prepared by the modifiers for the last update.
        internal SVGLayer[] layers { get; private set; }

        public SVGAsset vectorGraphics
        {
            get { return _vectorGraphics; }
            set
            {
                if (_vectorGraphics == value) return;
                _vectorGraphics = value;
                UpdateRenderer();
            }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public int sortingLayerID
        {
            get { return _sortingLayerID; }
            set { _sortingLayerID = value; }
        }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set { _sortingOrder = value; }
        }

        public int lastFrameChanged { get { return _lastFrameChanged; } }

        public List<ISVGModify> modifiers { get { return _modifiers; } }

        public void AddModifier(ISVGModify modifier)
        {
            if (!_modifiers.Contains(modifier)) _modifiers.Add(modifier);
        }

        public void RemoveModifier(ISVGModify modifier)
        {
            _modifiers.Remove(modifier);
        }

        public void UpdateRenderer()
        {
            layers = _vectorGraphics == null ? null : _vectorGraphics.CopyLayers();
            OnPrepareForRendering?.Invoke(layers, _vectorGraphics, true);
            _lastFrameChanged = Time.frameCount;
        }

        private void OnEnable()
        {
            UpdateRenderer();
        }
    }
}
