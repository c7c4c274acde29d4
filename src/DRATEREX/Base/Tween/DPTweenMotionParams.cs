/*
 * Bundles the parameters for one tween motion into a struct. Every enum here starts with NONE, so
 * a default instance has no motion type, space or transform type, zero duration and magnitude, and
 * no finish callback.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Base.Tween
{
	public enum DPTweenMotionTransformType
	{
		NONE,
		RECT,
		GENERAL
	}
	
	public enum DPTweenMotionType
	{
		NONE,
		MOVE,
		SCALE,
		ROTATE,
		SHAKE
	}
	
	public enum DPTweenMotionSpace
	{
		NONE,
		LOCAL,
		GLOBAL
	}
	
	public struct DPTweenMotionParams
	{
		public DPTweenMotionType motionType;
		public DPTweenMotionSpace motionSpace;
		public DPTweenMotionTransformType transformType;
		public Vector3 targetVector;
		public float duration;
		public DPTweenEaseType easeType;
		public UnityAction onMotionFinished;
		public RectTransform.Axis axis;
		public float magnitude;
	}
}
