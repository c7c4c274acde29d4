/*
 * Swaps a UI image's sprite for the one drawn for a language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Base.Language
{
	/// <summary>
	/// Localize picks a sprite for a language, and Default restores defaultSprite; the two are
	/// separate calls, so Default is the way back to the default image.
	/// </summary>
	public class ImageLocalizerUI : MonoBehaviour
	{
		[Serializable]
		public class LocalizedSprite
		{
			public DPBaseLanguage language;
			public Sprite sprite;
		}

		[SerializeField] private Image image;
		[SerializeField] private Sprite defaultSprite;
		[SerializeField] private List<LocalizedSprite> sprites = new List<LocalizedSprite>();

		public void Default()
		{
			image.sprite = defaultSprite;
		}

		public void Localize(DPBaseLanguage language)
		{
			// List.Find returns the first matching entry, so when two entries share a language the
			// earlier one wins; no match gives null.
			LocalizedSprite localized = sprites.Find(entry => entry.language == language);
			// A language without an entry leaves the current sprite as it is rather than falling
			// back to defaultSprite.
			if (localized != null)
				image.sprite = localized.sprite;
		}
	}
}
