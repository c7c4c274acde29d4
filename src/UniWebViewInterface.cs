using UnityEngine;

/// <summary>
/// the orientation of universal web view
/// </summary>
public enum UniWebViewOrientation {
	Portrait, /// portrait.
	LandScape /// landscape.
};

/// <summary>
/// the edge for native transition, together with orientation enum.
/// </summary>
public enum UniWebViewTransitionEdge {
	None, /// No native transition.
	Top, /// The transition is on the top.
	Left, /// The transition is on the left.
	Bottom, /// The transition is on the bottom.
	Right /// The transition is on the right.
};
