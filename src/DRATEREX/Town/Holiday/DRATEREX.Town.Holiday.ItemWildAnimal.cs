/*
 * Drives a draggable wild animal whose graphic and idle or active clips come from the
 * WildAnimalManager entry for its type. After the scene reports that it is initialized, the animal
 * schedules a random clip a few seconds after the previous one ends. It picks only idle clips
 * while held, caught or frozen, and a tap forces an active clip at once. Area and hand callbacks
 * track where the animal sits. The type is written into save data, and restoring it also refreshes
 * the graphic and both colliders.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using System.Collections;
	using DRATEREX.Town.Holiday;
	using SVGImporter;
	using System.Collections.Generic;
	using DRATEREX.Town.Mall;
	using DRATEREX.Town.Core;
	
	public class ItemWildAnimal : ItemDraggable
	{
		[SerializeField]
		protected WildAnimalTypes wildAnimalType;
		
		[SerializeField]
		protected SVGRenderer visual;
		
		[SerializeField]
		protected StreetSVGAnimator svgAnimation;
		
		[SerializeField]
		protected BoxCollider2D catchingCheckCollider;
		
		public ItemWildAnimal()
		{
		}
		
		public bool IsBeDragging
		{
			get { return isBeDragging; }
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		public override void Reset()
		{
			base.Reset();
			isInHand = false;
			CancelAnimationInvoke();
		}
		
		public override void Initialize()
		{
			base.Initialize();
			if (Application.isPlaying)
			{
				svgAnimation.OnComplete.RemoveAllListeners();
				svgAnimation.OnComplete.AddListener(OnAnimationComplete);
				// Unsubscribing before subscribing keeps a repeated Initialize from adding the
				// scene handler twice.
				LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
				LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
			}
		}
		
		private void OnSceneInited()
		{
			isInited = true;
			// No clip plays before this flag is set, because TryToPlayRandomAnimation returns
			// early until then.
			TryToPlayRandomAnimation(false, false);
		}
		
		public void OnValidate()
		{
			if (WildAnimalManager.Instance != null)
			{
				UpdateVisual();
			}
		}
		
		protected override void HandleOnAttachedToAnimalHand(Animal animal)
		{
			base.HandleOnAttachedToAnimalHand(animal);
			parentAnimal = animal;
			isInHand = true;
			// The pending clip is cancelled and a new one is scheduled, which is idle-only now
			// that the animal is held.
			CancelAnimationInvoke();
			TryToPlayRandomAnimation(false, false);
		}
		
		protected override void HandleOnDetachedFromAnimalHand()
		{
			base.HandleOnDetachedFromAnimalHand();
			isInHand = false;
		}
		
		protected override void HandleOnDragStartSpecificActions()
		{
			base.HandleOnDragStartSpecificActions();
			isBeDragging = true;
			isBeCatched = false;
			isBeFrozen = false;
		}
		
		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions();
			isBeDragging = false;
		}
		
		protected override void OnItemTap()
		{
			base.OnItemTap();
			TryToPlayRandomAnimation(true, true);
		}
		
		public override void OnAttachedToArea(ActionArea area)
		{
			base.OnAttachedToArea(area);
			parentArea = area;
			// The owning Animal is looked up among the area's parents, so it is null when the area
			// is not part of an animal. The sound checks depend on this.
			parentAnimal = area.GetComponentInParent<Animal>();
			isBeCatched = area is HolidayButterflyArea;
			isBeFrozen = area is HolidayMountainFrozenCube;
		}
		
		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			WildAnimalSaveData saveData = (WildAnimalSaveData)data;
			wildAnimalType = saveData.wildAnimalType;
			UpdateVisual();
		}
		
		public override SaveData GetSaveData()
		{
			WildAnimalSaveData saveData = new WildAnimalSaveData((ItemSaveData)base.GetSaveData());
			saveData.wildAnimalType = wildAnimalType;
			return saveData;
		}
		
		public virtual void BeCatched(ActionArea area)
		{
			// Leaves the current area before triggering the catching area. parentArea must already
			// have been set by an earlier attach.
			parentArea.InterruptAction(this);
			area.TriggerAction(this, true, null);
			CancelAnimationInvoke();
			TryToPlayRandomAnimation(false, false);
		}
		
		public virtual void ReleaseFromFrozenCube()
		{
			isBeFrozen = false;
			TryToPlayRandomAnimation(true, true);
		}
		
		public virtual void LeaveCurrentArea()
		{
			if (parentArea != null)
			{
				parentArea.InterruptAction(this);
			}
		}
		
		protected virtual void UpdateVisual()
		{
			currentData = WildAnimalManager.GetWildAnimalData(wildAnimalType);
			// Stops with an error when the type has no idle clips or the first idle clip has no
			// frames. The previous graphic stays in place.
			if (currentData.idleAnimations == null || currentData.idleAnimations.Count == 0 || currentData.idleAnimations[0].SVGList.Count == 0)
			{
				Debug.LogError("Can't find " + wildAnimalType.ToString() + "'s svg data.");
				return;
			}
			normalSVG = currentData.idleAnimations[0].SVGList[0];
			visual.vectorGraphics = normalSVG;
			svgAnimation.Stop();
			svgAnimation.Frames = new SVGAsset[] { normalSVG };
			BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
			if (boxCollider != null)
			{
				if (currentData.customCollider)
				{
					boxCollider.size = currentData.colliderSize;
					boxCollider.offset = currentData.colliderOffset;
				}
				else
				{
					boxCollider.size = normalSVG.bounds.size;
					// The offset moves the box centre from the pivot to the graphic centre. For
					// example, a size of 2x1 with pivot (0.25, 0.75) gives an offset of (0.5,
					// 0.25).
					boxCollider.offset = new Vector2((0.5f - normalSVG.pivotPoint.x) * normalSVG.bounds.size.x, (normalSVG.pivotPoint.y - 0.5f) * normalSVG.bounds.size.y);
				}
				// The catch-check collider copies the main box, so both cover the same shape.
				catchingCheckCollider.size = boxCollider.size;
				catchingCheckCollider.offset = boxCollider.offset;
			}
		}
		
		protected virtual void TryToPlayRandomAnimation(bool isForce = false, bool isActive = false)
		{
			// Nothing is scheduled until the scene is initialized, or while a clip is playing. In
			// that case OnAnimationComplete schedules the next clip.
			if (!isInited || svgAnimation.isPlaying)
			{
				return;
			}
			CancelAnimationInvoke();
			List<WildAnimalManager.WildAnimalAnimationData> animations = new List<WildAnimalManager.WildAnimalAnimationData>();
			float delay = 0f;
			if (isForce)
			{
				// A forced request plays the chosen list with zero delay.
				animations = isActive ? currentData.activeAnimations : currentData.idleAnimations;
			}
			else
			{
				if (isInHand || isBeCatched || isBeFrozen)
				{
					animations = currentData.idleAnimations;
				}
				else
				{
					// The integer Random.Range excludes 100, so only rolls from 51 to 99 choose
					// active, which is 49 out of 100 outcomes.
					isActive = Random.Range(0, 100) > 50;
					animations = isActive ? currentData.activeAnimations : currentData.idleAnimations;
				}
				delay = Random.Range(2f, 3f);
			}
			animationInvoke = InvokeHelper.Invoke(() => PlayAnimationFromList(animations), delay);
			if (isActive)
			{
				// The sound plays when the clip is scheduled, not when it starts. For unforced
				// active clips it therefore comes 2 to 3 seconds before the animation.
				PlayActiveSound();
			}
		}
		
		protected virtual void PlayAnimationFromList(List<WildAnimalManager.WildAnimalAnimationData> animations)
		{
			// Picks any clip at random from the list, so the list must not be empty.
			WildAnimalManager.WildAnimalAnimationData animationData = animations[Random.Range(0, animations.Count)];
			svgAnimation.Frames = animationData.SVGList.ToArray();
			// A loop count above 1 uses LOOP mode with that count, and a count of 0 or 1 plays
			// once.
			if (animationData.loopTimes > 1)
			{
				svgAnimation.wrapMode = DRATEREX.Town.Core.WrapMode.LOOP;
			}
			else
			{
				svgAnimation.wrapMode = DRATEREX.Town.Core.WrapMode.ONCE;
			}
			svgAnimation.loops = animationData.loopTimes;
			svgAnimation.Restart();
		}
		
		protected virtual void OnAnimationComplete(StreetSVGAnimator animator)
		{
			// Shows the resting frame again before the next clip is scheduled.
			visual.vectorGraphics = normalSVG;
			TryToPlayRandomAnimation(false, false);
		}
		
		protected virtual void CancelAnimationInvoke()
		{
			InvokeHelper.CancelInvoke(animationInvoke);
			animationInvoke = null;
		}
		
		private void PlayActiveSound()
		{
			// The animal stays silent on a dock and whenever IsSleep reports true, which includes
			// having no owning animal.
			if (IsDocked() || IsSleep())
			{
				return;
			}
			string soundName = string.Empty;
			switch (wildAnimalType)
			{
				case WildAnimalTypes.Cockatoo:
				case WildAnimalTypes.Woodpecker:
					soundName = "Woods_Bird";
					break;
				case WildAnimalTypes.Bee:
					soundName = "Woods_Bee";
					break;
			}
			ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform, true);
		}
		
		private bool IsDocked()
		{
			return parentAnimal != null && parentAnimal.Parent is AnimalDock;
		}
		
		private bool IsSleep()
		{
			// A missing owner or a missing limb manager counts as asleep, so an animal not held by
			// an owner never plays sound.
			return parentAnimal == null || parentAnimal.AnimalLimpManager == null || parentAnimal.AnimalLimpManager.CurrentPose == AnimalLimpManager.AnimalPose.Sleep;
		}
		
		protected bool isInHand;
		
		protected bool isBeCatched;
		
		protected bool isBeDragging;
		
		protected bool isBeFrozen;
		
		/// <summary>
		/// Handle of the pending scheduled clip. It is cancelled before any new clip is scheduled
		/// and set to null afterwards.
		/// </summary>
		protected IEnumerator animationInvoke;
		
		protected WildAnimalManager.WildAnimalData currentData;
		
		protected SVGAsset normalSVG;
		
		protected ActionArea parentArea;
		
		private Animal parentAnimal;
		
		private bool isInited;
	}
}
