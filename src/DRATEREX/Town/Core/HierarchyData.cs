/*
 * One node of a saved scene hierarchy: the data id of a saved object and its children, each with
 * the index of the owner's saveable area it lies in. Children is never null.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public class HierarchyData
    {
        public string dataId;
        public Dictionary<HierarchyData, int> children = new Dictionary<HierarchyData, int>();

        public HierarchyData()
        {
        }

        public HierarchyData(SaveableObject saveableObject, string dataId)
        {
            this.dataId = dataId;
        }
    }
}
