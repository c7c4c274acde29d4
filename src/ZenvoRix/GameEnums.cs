/*
 * Touch-input types shared by the gesture and raycast code: drag modes, gesture states, result
 * structs for rotate, pinch, swipe and twist gestures, raycast hit data and modes, drawing modes,
 * and swipe directions as bit flags that can be tested in groups. The result structs are value
 * types copied on assignment, so a handler that changes its copy leaves the caller's copy
 * unchanged.
 */
using System;
using UnityEngine;

namespace ZenvoRix
{

    /// <summary>
    /// Idle is declared last, so its value is 4 and it is not the default; default(DPDragModeType)
    /// is MoveTransform.
    /// </summary>
    public enum DPDragModeType {
        MoveTransform,
        MovePhysics,
        RotateTransform,
        RotatePhysics,
        Idle,
    }

    public struct DPFingerRotateResult {
        public RotateDirection rotateDirection;     // Rotate direction. Eigther Left or Right
        public float rotateValocity;                // Rotate velocity(degree)
        public float deltaAngle;                    // Difference from previous rotate angle
        public float accumulatedAngle;              // Total amount of angle rotated
    }

    public enum DPGestureState {
        Idle,                   // The gesture is not being recognized right now
        Began,                  // The gesture has just been recognized
        FailedOrEnded,          // The gesture has just failed or ended, it is no longer recognized
        RecognizedAndStillRecognizing, // The gesture is still being recognized right now
        Recognized              // The gesture has just been recognized
    }

    public struct DPPinchResult {
        public float deltaScale;
        public float accumulatedScale;
    }

    // Data structure holding the value of raycast hit
    public struct DPRaycastHit {
        public DPTouch touch;   // A touch used to raycast
        public Vector3 worldPosition;    // 3D world position of the raycast hit in world space
        public Camera camera; // A camera used to raycast the object
        public DPRaycastReceiver raycastReceiver; // The receiver hit by the raycast
    }

    // An enum used to decide method to raycast
    public enum DPRaycastMode
    {
        /// <summary>
        /// The tens digit separates 2D modes (20, 21) from 3D (30), so dividing the value by 10
        /// gives 2 for both 2D modes and 3 for Raycast3D.
        /// </summary>
        Raycast2D = 20,             // Use Physics.Raycast2D
        Raycast2DSorted = 21,       // Use Physics2D.GetRayIntersectionAll
        Raycast3D = 30              // Use Physics.Raycast
    }

    // Data structure holding the result of swipe gesture
    public struct DPSwipeResult{
        public SwipeDirection swipeDirection;       // The direction of swipe
        public float velocity;                      // Normalized swipe velocity. cm/sec
        public Vector2 startPoint;                 // Start position of the swipe
        public Vector2 endPoint;                    // End position of the swipe
    }

    public struct DPTwistResult {
        public float deltaAngle;                    // Difference from the tilt angle
        public float accumulatedAngle;              // Total value of accumulated tilt angles
    }

    public enum DrawingType
    {
        DrawOver = 0,
        CutOut = 1,
        Restore = 2,
        Stamp = 3,
        Rainbow = 4
    }

    /// <summary>
    /// Declares only the two getters; ISortingProxy in the town namespace extends it with a setter
    /// that takes both values together.
    /// </summary>
    public interface IDPRaycastReceiverSortingProxy
    {
        int GetSortingLayerValue();

        int GetOrderInLayer();
    }

    /// <summary>
    /// Off is 0, so an unset quality means Off.
    /// </summary>
    public enum MultiTextureQuality
    {
        Off,
        Low,
        High
    }

    public enum RotateDirection {
        Left,                   // Rotating to Left(anticlockwise)
        Right,                  // Rotatint to Right(clockwise). MUST be having larger value than Left
    }

    /// <summary>
    /// Each of the eight directions owns one bit, so the group masks are ORs of those bits, e.g.
    /// Horizontal is 1 | 2 = 3, Diagonal is 16 | 32 | 64 | 128 = 240 and All is 255. Test
    /// membership with (dir &amp; SwipeDirection.RightSide) != 0, where RightSide is 2 | 64 | 128 =
    /// 194.
    /// </summary>
    [Flags]
    public enum SwipeDirection {
        // Eight way swipe direction
        Left = (1 << 0),
        Right = (1 << 1),
        Up = (1 << 2),
        Down = (1 << 3),
        UpLeft = (1 << 4),
        DownLeft = (1 << 5),
        UpRight = (1 << 6),
        DownRight = (1 << 7),

        // These are same as above but grouped into fewer than 8
        Horizontal = Left | Right,
        Vertical = Up | Down,
        Cardinal = Horizontal | Vertical,
        DiagonalUp = UpLeft | UpRight,
        DiagonalDown = DownLeft | DownRight,
        DiagonalLeft = UpLeft | DownLeft,
        DiagonalRight = UpRight | DownRight,
        Diagonal = DiagonalUp | DiagonalDown,

        // Remaining actions which dont have any name
        RightSide = Right | DiagonalRight,
        LeftSide = Left | DiagonalLeft,
        TopSide = Up | DiagonalUp,
        BottomSide = Down | DiagonalDown,
        All = Cardinal | Diagonal
    }
}
