/*
 * Builds and edits a tree of HierarchyData nodes that mirrors how saveable objects sit inside each
 * other's saveable areas. SaveHierarchy walks the live objects depth-first and gathers their save
 * data into a flat list while it builds the tree. Each child node maps to the index of the area
 * that held it. The other methods work on a saved tree: they collect save data for its nodes, find
 * a node by id, replace one, detach or delete one, or drop duplicate copies. The editing methods
 * rebuild the child dictionaries and return the node, so callers must use the returned value.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

public static class HierarchyHelper
{
    /// <summary>
    /// Shared across the recursive calls of RemoveDuplicateItemFromHierarchy; only a top-level
    /// call, with resetFoundItem true, clears it.
    /// </summary>
    private static bool foundFirstItem = false;

    public static HierarchyData SaveHierarchy(SaveableObject root, ref List<SaveData> saveableData)
    {
        if (root is SaveableObjectStatic)
        {
            SaveableObjectStatic staticObject = (SaveableObjectStatic)root;
            // Static objects add data only when marked for saving, while dynamic objects always
            // add it; a parent's data goes in before its children's.
            if (staticObject.MarkedForSaving())
            {
                saveableData.Add(staticObject.GetSaveData());
            }

        }
        else if (root is SaveableObjectDynamic)
        {
            SaveableObjectDynamic dynamicObject = (SaveableObjectDynamic)root;
            saveableData.Add(dynamicObject.GetSaveData());
        }

        HierarchyData hierarchy = root.GetHierarchyData();

        var areas = root.GetSaveableAreas();

        if (areas != null)
        {
            hierarchy.children = new Dictionary<HierarchyData, int>();
            for (int i = 0; i < areas.Count; i++)
            {
                for (int j = 0; j < areas[i].PossessedObjects.Count; j++)
                {
                    HierarchyData child = SaveHierarchy(areas[i].PossessedObjects[j], ref saveableData);
                    // The value records the index of the area that held this child.
                    hierarchy.children.Add(child, i);
                }
            }
        }

        return hierarchy;
    }

    public static void GetSaveDataFromHierarchy(HierarchyData hierarchy, Dictionary<string, SaveData> dataCollection, ref Dictionary<string, SaveData> hierarchyData)
    {
        if (hierarchy == null || dataCollection == null || hierarchyData == null)
        {
            return;
        }

        SaveData data = null;
        // A node whose dataId is not in dataCollection adds nothing, but its children are still
        // visited.
        if (dataCollection.TryGetValue(hierarchy.dataId, out data))
        {
            if (!hierarchyData.ContainsKey(data.UniqueId))
            {
                hierarchyData.Add(data.UniqueId, data);
            }
            else
            {
                // When entries share a UniqueId, later ones replace earlier ones, except animal
                // data, where the first one found is kept.
                if (!(data is AnimalSaveData))
                {
                    hierarchyData[data.UniqueId] = data;
                }
            }
        }

        foreach (var child in hierarchy.children.Keys)
        {
            GetSaveDataFromHierarchy(child, dataCollection, ref hierarchyData);
        }
    }

    public static HierarchyData GetHierarchyFromId(HierarchyData rootHierarchy, string itemId)
    {
        if(rootHierarchy == null)
        {
            return null;
        }

        // Pre-order search: the node itself is checked before its children, and the first match is
        // returned.
        if(rootHierarchy.dataId == itemId)
        {
            return rootHierarchy;
        }

        foreach(var child in rootHierarchy.children.Keys)
        {
            var foundItem = GetHierarchyFromId(child, itemId);
            if(foundItem != null)
            {
                return foundItem;
            }
        }

        return null;
    }

    public static HierarchyData UpdateItemFromHierarchy(HierarchyData hierarchy, string itemToUpdateID, HierarchyData newItemHierarchy)
    {
        if (hierarchy != null)
        {
            if (hierarchy.dataId == itemToUpdateID)
            {
                // A match is replaced whole, so nodes below it are not searched.
                hierarchy = newItemHierarchy;
            }
            else
            {
                // The keys are copied first because changing a dictionary while enumerating it
                // throws; each child is re-added with its original area index.
                var children = new List<HierarchyData>(hierarchy.children.Keys);
                foreach (var child in children)
                {
                    var value = hierarchy.children[child];
                    hierarchy.children.Remove(child);
                    hierarchy.children.Add(UpdateItemFromHierarchy(child, itemToUpdateID, newItemHierarchy), value);
                }
            }
        }

        return hierarchy;
    }

    public static HierarchyData RemoveDuplicateItemFromHierarchy(HierarchyData hierarchy, string itemToRemoveID, bool resetFoundItem = true)
    {
        var itemsToRemove = new List<HierarchyData>();

        if (resetFoundItem)
        {
            foundFirstItem = false;
        }

        if (hierarchy != null && hierarchy.children != null)
        {
            foreach (var child in hierarchy.children.Keys)
            {
                // Only direct children are compared, so the node passed in at the top is never
                // treated as a duplicate.
                if (child.dataId == itemToRemoveID)
                {
                    // The first match met in the traversal is kept and every later one is removed;
                    // which copy counts as first follows the dictionary's enumeration order.
                    if (foundFirstItem)
			        {

                        itemsToRemove.Add(child);
			        }
			        else
			        {
				        foundFirstItem = true;
			        }

		        }
	        }

            // When duplicates were removed at this level, the remaining children are not searched
            // further.
            if (itemsToRemove.Count != 0)
            {
                foreach (var child in itemsToRemove)
                {
                    hierarchy.children.Remove(child);
			        Debug.LogError("Deleting hierarchy of duplicate child with id " + itemToRemoveID + ", note that this should not happen but is done to prevent breaking the game in case of duplicate objects in savedata.");
		        }
	        }
	        else
	        {
                var children = new List<HierarchyData>(hierarchy.children.Keys);
                foreach (var child in children)
                {
                    var value = hierarchy.children[child];
                    hierarchy.children.Remove(child);
                    hierarchy.children.Add(RemoveDuplicateItemFromHierarchy(child, itemToRemoveID, false), value);
                }
            }
        }

        return hierarchy;
    }

    // Set removeChildren to true when the item being removed should also not be living anymore, if false it will simply be detached from parent.
    public static HierarchyData RemoveItemFromHierarchy(HierarchyData hierarchy, string itemToRemoveID, ref Dictionary<string, SaveData> hierarchyItemData, bool removeChildren = false)
    {
        // Removes the first direct child with a matching dataId, plus the hierarchyItemData entry
        // keyed by that dataId. If no direct child matches, each subtree is searched, and once a
        // match is removed no other subtree at that level is searched.
        List<HierarchyData> hierarchyChildren = null;
        HierarchyData hierarchyItem = null;

        if (hierarchy != null && hierarchy.children != null)
        {
            foreach (var child in hierarchy.children.Keys)
            {
                if (child.dataId == itemToRemoveID)
                {
                    if (!removeChildren)
                    {
                        hierarchyChildren = new List<HierarchyData>(child.children.Keys);
                    }

                    hierarchyItem = child;
                    break;
                }
            }

            if (hierarchyItem != null)
            {
                hierarchy.children.Remove(hierarchyItem);
                hierarchyItemData.Remove(hierarchyItem.dataId);

                if (!removeChildren)
                {
                    foreach (var child in hierarchyChildren)
                    {
                        // Detached grandchildren move up to this parent under area index 0, not
                        // under the area they were in.
                        hierarchy.children.Add(child, 0);
                    }
                }
                else
                {
                    RemoveChildItemData(hierarchyItem, ref hierarchyItemData);
                }
            }
            else
            {
                var children = new List<HierarchyData>(hierarchy.children.Keys);
                foreach (var child in children)
                {
                    var value = hierarchy.children[child];
                    hierarchy.children.Remove(child);
                    hierarchy.children.Add(RemoveItemFromHierarchy(child, itemToRemoveID, ref hierarchyItemData, removeChildren), value);
                }
            }
        }

        return hierarchy;
    }

    /// <summary>
    /// Deletes the data entries of a node and of all its descendants; the nodes themselves stay as
    /// they are.
    /// </summary>
    private static void RemoveChildItemData(HierarchyData hierarchy, ref Dictionary<string, SaveData> hierarchyItemData)
    {
        hierarchyItemData.Remove(hierarchy.dataId);

        foreach (var child in hierarchy.children.Keys)
        {
            RemoveChildItemData(child, ref hierarchyItemData);
        }
    }
}
