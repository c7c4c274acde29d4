/*
 * Draws three IMGUI buttons in a row across the top of the screen to drive the IAP module by hand.
 * The first installs the sample listener and starts DPBase's utilities and modules. The other two
 * show and hide the starter UI. The button rectangles are computed once in Start, and OnGUI reuses
 * them on every repaint.
 */
using DRATEREX.Base;
using UnityEngine;

namespace DRATEREX.IAP
{
    public class IAPSample : MonoBehaviour
    {
        Rect _initializeRect;
        Rect _showStarterRect;
        Rect _hideStarterRect;
        int  _rectID;


        void OnGUI()
        {
            if (GUI.Button(_initializeRect, "Initialize IAP"))
            {
                IAP.Listener = new IAPListenerSample();
                // The handler is subscribed before the launch call so it is in place when the
                // launch completes. The handler then removes itself, so each subscription fires
                // once.
                DPBase.Instance.OnUtilitiesAndModulesLaunched += HandleOnUtilitiesAndModulesLaunched;
                DPBase.Instance.LaunchUtilitiesAndModules();
            }

            if (GUI.Button(_showStarterRect, "Show Starter"))
                IAP.ShowStarterUI();

            if (GUI.Button(_hideStarterRect, "Hide Starter"))
                IAP.HideStarterUI();
        }

        void Start()
        {
            SetupRects();
        }

        void SetupRects()
        {
            _initializeRect     = GetButtonRect();
            _showStarterRect    = GetButtonRect();
            _hideStarterRect    = GetButtonRect();
        }

        Rect GetButtonRect()
        {
            // Scaling is relative to a 1920x1080 reference. On a 1280x720 screen each button is
            // 200 by about 166.7, and the buttons sit at x = 0, 210 and 420 in the order
            // SetupRects requests them.
            var widthRatio    = Screen.width  / 1920f;
            var heightRatio   = Screen.height / 1080f;
            var width         = 300 * widthRatio;
            var height        = 250 * heightRatio;
            var x             = _rectID * (width + 10);
            var rect          = new Rect(x, 0, width, height);

            _rectID++;

            return rect;
        }

        void HandleOnUtilitiesAndModulesLaunched()
        {
            DPBase.Instance.OnUtilitiesAndModulesLaunched -= HandleOnUtilitiesAndModulesLaunched;
        }
    }
}
