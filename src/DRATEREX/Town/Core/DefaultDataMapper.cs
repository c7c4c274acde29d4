/*
 * Walks a HierarchyData tree depth first. For each node whose dataId SaveDataHelper.IsNormalID
 * accepts, it records the path leading to it as (parent dataId, child's int) pairs. The result is
 * built in a static field that each GetDataMapFromHierarchy call replaces, so calls must not
 * overlap.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class DefaultDataMapper : MonoBehaviour
    {
        static DataMap dataMap;

        public static DataMap GetDataMapFromHierarchy(HierarchyData hierarchy)
        {
            dataMap = new DataMap();
            TraceDown(new List<DataMap.DataMapNode>(), new KeyValuePair<HierarchyData, int>(hierarchy , 0));
            return dataMap;
        }

        private static void TraceDown(List<DataMap.DataMapNode> path, KeyValuePair<HierarchyData, int> node)
        {
            if (SaveDataHelper.IsNormalID(node.Key.dataId))
            {
                // A duplicate id makes Dictionary.Add throw. Example: a root "r" with child "a"
                // paired with 2 maps "a" to [("r", 2)], and an accepted root maps to an empty
                // path.
                dataMap.Add(node.Key.dataId, path);
            }

            if(node.Key.children != null && node.Key.children.Count > 0)
            {
                foreach(var item in node.Key.children)
                {
                    // Each child gets its own copy of the path, so siblings never share a list.
                    var p = new List<DataMap.DataMapNode>(path);
                    p.Add(new DataMap.DataMapNode(node.Key.dataId, item.Value));
                    TraceDown(p, item);
                }
            }
        }
    }

    public class DataMap
    {
        public Dictionary<string, List<DataMapNode>> dataMap;

        public DataMap()
        {
            dataMap = new Dictionary<string, List<DataMapNode>>();
        }

        public void Add(string itemId, List<DataMapNode> path)
        {
            dataMap.Add(itemId, path);
        }

        public List<DataMapNode> Get(string itemId)
        {
            List<DataMapNode> path = null;
            dataMap.TryGetValue(itemId, out path);
            return path;
        }
        
        public struct DataMapNode
        {
            public string objectId;
            public int objectAreaId;
            
            public DataMapNode(string objectid, int areaid)
            {
                objectId = objectid;
                objectAreaId = areaid;
            }
        }
    }

}
