/*
 * Save record of an item: which item it is, where it is (world position, and its position local
 * to the object it lies on when that parent is saved too) and its wrap state. The copy constructor
 * copies every field, so a subclass record built from a base record keeps all of them.
 */
using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public struct ItemPositionData
    {
        public Vector3 position;
    }

    [Serializable]
    public class ItemLocalPositionData
    {
        public string parentId;
        public Vector3 localPosition;
    }

    [Serializable]
    public class ItemSaveData : SaveData
    {
        public int ItemId;
        public ItemPositionData Position;
        public ItemLocalPositionData LocalPosition;
        public EffectSaveData EffectSaveData;

        public ItemSaveData()
        {
        }

        public ItemSaveData(ItemSaveData data) : base(data)
        {
            ItemId = data.ItemId;
            Position = data.Position;
            LocalPosition = data.LocalPosition;
            EffectSaveData = data.EffectSaveData;
        }
    }
}
