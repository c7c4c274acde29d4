// Stand-in for the cross-promotion SDK (CPManager, CPController, CPDeluxe): the promotions network
// can't be reached here, so it has no promotions to load and only keeps and logs what is shown.
using UnityEngine;

namespace DRATEREX.CrossPromotion
{
	public static class CPManager
	{
		public static bool IsAllModuleLoaded()
		{
			return true;
		}
	}

	public static class CPController
	{
		public static bool IsVisible { get; private set; }

		public static void ShowCrossPromotionInstant() { SetVisible(true, "shown"); }

		public static void HideCrossPromotionInstant() { SetVisible(false, "hidden"); }

		public static void AnimateCrossPromotionIn() { SetVisible(true, "animated in"); }

		public static void AnimateCrossPromotionOut() { SetVisible(false, "animated out"); }

		private static void SetVisible(bool visible, string how)
		{
			IsVisible = visible;
			Debug.Log("[cross-promotion] " + how);
		}
	}
}

namespace DRATEREX.CPDeluxe
{
	public static class CPDeluxe
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsVisible { get; private set; }

		public static void Initialize() { IsInitialized = true; }

		public static void AnimateIn() { IsVisible = IsInitialized; }

		public static void AnimateOut() { IsVisible = false; }
	}
}
