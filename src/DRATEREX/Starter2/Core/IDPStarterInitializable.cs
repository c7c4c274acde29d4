/*
 * Single Initialize entry point for starter components.
 */
using UnityEngine;

namespace DRATEREX.Starter2.Core
{
	public interface IDPStarterInitializable
	{
		void Initialize();
	}
}
