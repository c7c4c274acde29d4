/*
 * Bobs this object forever between its starting local height and distance below it. Each
 * half-cycle takes duration seconds with in-out easing, and the tweens are killed on destroy.
 */
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core
{
	using UnityEngine;

	public class HolidayForestSwimRingTweenFloating : MonoBehaviour
	{
		[SerializeField] private float distance;
		[SerializeField] private float duration;

		private void Start()
		{
			if (Application.isPlaying)
			{
				// use localPosition.y as orig point
				this.transform.DOKill();
				this.transform.DOLocalMoveY(this.transform.localPosition.y - distance, duration).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
			}
		}

		private void OnDestroy()
		{
			// Kills the endless loop so DOTween does not keep tweening a destroyed transform.
			this.transform.DOKill();
		}
	}
}
