/*
 * Game event ids as unsigned numbers. EventMax follows the last event, so its value 8 counts the
 * events before it.
 */
using UnityEngine;

public enum EventDefineEnum : uint
{
	// items
	BlackBoardItemClick = 0,
	BlackBoardPictureStartDrag = 1,
	BlackBoardPictureDrag = 2,
	BlackBoardFinishPaint = 3,
	
	//Plant
	PlantLightState = 4,
	
	// shovel
	WaterPlant = 5,
	SeedPlant = 6,
	DigSpotByShovel = 7,

	EventMax
	
}
