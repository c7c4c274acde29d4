/*
 * Makes a bucket that holds sand. Outside callers use SetBucketState: true scoops and shows the
 * sand, false empties it for a castle. Each call plays the matching sound and tips the model 45°
 * with particles. When the tilt tween completes, the model snaps upright and the particles stop.
 * The sand is drawn only when the bucket is full, not wrapped and not hidden, and this is
 * rechecked after toggles and wrap changes.
 */
using UnityEngine;
using DRATEREX.Town.Street;
using ZenvoRix;
using DG.Tweening;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class BeachSandBucketItem : ItemDraggable
	{
		[SerializeField]
		private SVGRenderer sandSVG;
		[SerializeField]
		protected EffectController particle;
		[SerializeField]
		protected Transform model;
		/// <summary>
		/// The sign sets which way the bucket tips: 1 gives +45° on z, -1 gives -45°.
		/// </summary>
		[SerializeField]
		protected int direction = 1;
		/// <summary>
		/// Seconds taken by the tilt tween.
		/// </summary>
		[SerializeField]
		protected float roateTime = 0.3f;
		[SerializeField]
		private string scoopSoundName;
		[SerializeField]
		private string castleSoundName;

		/// <summary>
		/// Kept so a new tilt, Reset or destroy can kill the running tween first.
		/// </summary>
		protected Tweener tween;

		private int soundId = -1;

		public bool IsFull { get; private set; }

		public override void Initialize()
		{
			base.Initialize();
			IsFull = false;
			sandSVG.enabled = false;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			StopRoateTween();
		}

		public override void Reset()
		{
			base.Reset();
			RotateToDefault();
		}

		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);
			UpdateSandSVG();
		}

		public override void ToggleObject(ObjectState state, bool withChildren = true)
		{
			base.ToggleObject(state, withChildren);
			UpdateSandSVG();
		}

		public void SetBucketState(bool fullState)
		{
			if (fullState)
			{
				PlaySound(scoopSoundName);
			}
			else
			{
				PlaySound(castleSoundName);
			}
			IsFull = fullState;
			UpdateSandSVG();
			RotateToPouring();
		}

		private void UpdateSandSVG()
		{
			// Example: full but wrapped gives false, so the sand stays hidden until it is
			// unwrapped.
			sandSVG.enabled = IsFull && !IsWrapped() && CurrentState != ObjectState.InActiveAndHiding;
		}

		protected void RotateToPouring()
		{
			// Checks the global EffectManager.IsWrapped, not this item's IsWrapped().
			if (EffectManager.IsWrapped)
			{
				return;
			}

			StopRoateTween();
			// OnComplete calls RotateToDefault without a tween, so after roateTime seconds the
			// bucket jumps upright and the particles stop.
			tween = model.DOLocalRotate(new Vector3(0, 0, direction * 45), roateTime).OnComplete(() => RotateToDefault());

			if (particle != null)
			{
				particle.Play();
			}
		}

		protected void RotateToDefault(bool withTween = false)
		{
			StopRoateTween();
			if (withTween)
			{
				tween = model.DOLocalRotate(Vector3.zero, roateTime);
			}
			else
			{
				model.localEulerAngles = Vector3.zero;
			}

			if (particle != null)
			{
				particle.Stop();
			}
		}

		private void StopRoateTween()
		{
			if (tween != null && tween.IsActive())
			{
				tween.Kill();
			}
		}

		private void PlaySound(string soundName)
		{
			// Stops the previous clip before playing the next, so scoop and castle sounds never
			// overlap.
			if (soundId > -1)
			{
				ItemSoundManager.Instance.StopCustomItemSound(soundId);
			}
			soundId = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
		}
	}
}
