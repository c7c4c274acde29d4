/*
 * On Initialize, the renderer's SVG is swapped for the asset listed for the current season. The
 * first list entry whose season matches wins. If nothing matches, or the matching entry has no
 * asset, the existing graphic stays.
 */
using DG.Tweening;
using ZenvoRix;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class RemoteSettingsChangeItemVisual : MonoBehaviour, IInitializeable
	{
		[SerializeField] private SVGImporter.SVGRenderer targetRenderer;
		[SerializeField] private List<SeasonalVisualData> seasonalVisuals;

		public void Initialize()
		{
			SetSeasonalVisual(LinkerGameGlobalManager.CurrentSeason);
		}

		private void SetSeasonalVisual(TownSeason season)
		{
			SVGImporter.SVGAsset seasonalSVG = null;

			foreach (var d in seasonalVisuals)
			{
				if (d.season == season)
				{
					seasonalSVG = d.svgAsset;
					break;
				}
			}

			if (seasonalSVG != null)
			{
				targetRenderer.vectorGraphics = seasonalSVG;
			}
		}

		[System.Serializable]
		public class SeasonalVisualData
		{
			public TownSeason season;
			public SVGImporter.SVGAsset svgAsset;
		}
	}
}
