/*
 * Searches, in the editor, for every loaded component that holds a direct field reference to a
 * given component. FindObjectsReferencing reflects over the instance and static fields of every
 * component that Resources finds. For each field it asks FieldReferencesComponent whether the
 * field, or an element of an array field, is that exact object.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class ComponentReferenceChecker
	{
		public static List<Component> FindObjectsReferencing<T> (T mb) where T : Component
		{
			// Returns null in play mode, so callers must handle a null result.
			if (Application.isPlaying)
			{
				Debug.LogError ("This functionality is too heavy for ingame usage, returning null.");
				return null;
			}
			var allBehaviours = Resources.FindObjectsOfTypeAll (typeof (Component)) as Component [];
			if (allBehaviours == null)
			{
				return null;
			}
			List<Component> referencingComponents = new List<Component> ();

			foreach (Component c in allBehaviours)
			{
				FieldInfo [] fields = c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic);

				foreach (FieldInfo fieldInfo in fields)
				{
					if (FieldReferencesComponent (c, fieldInfo, mb))
					{
						referencingComponents.Add (c);
						// Stops at the first matching field so each component appears at most
						// once.
						break;
					}
				}
			}
			return referencingComponents;
		}

		private static bool FieldReferencesComponent<T> (Component obj, FieldInfo fieldInfo, T mb) where T : Component
		{
			// Only array fields and fields declared as exactly mb's runtime type can match; a
			// field typed as a base class is not inspected.
			if (fieldInfo.FieldType.IsArray)
			{
				System.Array arrayfieldValue = fieldInfo.GetValue (obj) as System.Array;
				if (arrayfieldValue != null)
				{
					foreach (var element in arrayfieldValue)
					{
						if (element != null && element.GetType () == mb.GetType ())
						{
							T valueComponent = element as T;
							if (valueComponent == mb)
							{
								return true;
							}
						}
					}
				}
			}
			else if (fieldInfo.FieldType == mb.GetType ())
			{
				T fieldComponent = fieldInfo.GetValue (obj) as T;
				if (fieldComponent == mb)
				{
					return true;
				}
			}
			return false;
		}
	}
}
