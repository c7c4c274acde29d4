/*
 * A block of ice that holds one wild animal frozen inside. Breaking it (a tap, wired in the scene)
 * sets the animal free: it leaves the cube, falls onto what lies below and plays an active clip.
 */
namespace DRATEREX.Town.Holiday
{
	using System;
	using System.Collections.Generic;
	using DRATEREX.Town.Core;

	public class HolidayMountainFrozenCube : ActionAreaSlotForWildAnimal
	{
		public void Break()
		{
			if (!IsSlotTaken())
			{
				return;
			}
			ItemWildAnimal wildAnimal = (ItemWildAnimal)PossessedObjects[0];
			wildAnimal.LeaveCurrentArea();
			wildAnimal.TryToAttach(new List<Type>() { typeof(HolidayMountainFrozenCube) });
			wildAnimal.ReleaseFromFrozenCube();
		}
	}
}
