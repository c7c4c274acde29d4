/*
 * Manages a street scene's planting. It keeps pooled plant instances keyed by a packed id, a pool
 * of seed objects, per-scene caps on how many flowers and vegetables may be planted, and save and
 * restore of every plant slot. Initialize builds the pools only in play mode. Seed packages draw
 * seeds through PickUpSeed and return them with ReleaseSeed, while GetPlantItem and
 * GiveBackPlantItem lend out and take back plant instances. One id formula packs a seed category
 * and plant kind into an int for both pool keys and save data, and GetPlantType unpacks it when
 * loading.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// 植物种植管理
    /// </summary>
    public class PlantGrowManage : SaveableObjectStatic
    {
        [SerializeField]
        private PlantGrowLogic[] plantPrefabArray;
        
        [SerializeField]
        private ItemFlower itemFlower;
        
        [SerializeField]
        private ItemConsumable itemVeggie;

        [SerializeField]
        private Transform plantSeedParentTrans;
        
        [SerializeField]
        private Transform poolTrans;

        [SerializeField] 
        private PlantSlot[] plantSlotArray;
        [SerializeField]
        private PlantSeed plantSeed;
        
        /// <summary>
        /// Idle plant instances keyed by GetPlantId; each list holds instances of one seed category
        /// and plant kind.
        /// </summary>
        private Dictionary<int, List<PlantGrowLogic>> PlantPool;

        /// <summary>
        /// Idle seeds, taken from the front and returned to the back.
        /// </summary>
        private List<PlantSeed> PlantSeedPool;

        /// <summary>
        /// Set once the caps have been read from the scene hierarchy in CanSeed.
        /// </summary>
        private bool bInitMaxSeedCount = false;
        
        /// <summary>
        /// 对应该场景的最大鲜花数量
        /// </summary>
        private int maxFlowerCount;

        /// <summary>
        /// 对应该场景的最大蔬菜数量
        /// </summary>
        private int maxVeggieCount;

        /// <summary>
        /// 当前鲜花数量
        /// </summary>
        private int currentFlowerCount;

        /// <summary>
        /// 当前蔬菜数量
        /// </summary>
        private int currentVeggieCount;
        
        public override void Initialize()
        {
            base.Initialize();
        
            if (Application.isPlaying == true)
            {
                PlantPool = new Dictionary<int, List<PlantGrowLogic>>(10);
            
                InitPool();
            
                PlantSeedPool = new List<PlantSeed>(1);
                // Popping the empty pool instantiates one seed, and pushing it back leaves one
                // ready seed parked under plantSeedParentTrans.
                PushSeedPool(PopSeedPool());
            }
            

            // Counts and the cap flag reset on every Initialize, but the caps keep their values,
            // so they are read again only if either is still zero.
            bInitMaxSeedCount = false;
            currentFlowerCount = 0;
            currentVeggieCount = 0;
        }

        void OnDestroy()
        {
            PlantPool.Clear();
        }
        
        public bool CanSeed(PlantSeedTypeEnum seedType,bool needAddCount = true)
        {
            //步骤：
            //第一步：记录开始的数量，如果没有数量，则不让种植
            //第二步：记录最开始的数量，不可以修改
            
            if (!bInitMaxSeedCount)
            {
                // Caps equal the child counts of the FlowerItemPool and VeggieItemPool children,
                // read the first time either cap is zero. If either child is missing, Find returns
                // null and reading childCount throws.
                if (maxFlowerCount == 0 ||
                    maxVeggieCount == 0)
                {
                    bInitMaxSeedCount = true;
                    maxFlowerCount = transform.Find("FlowerItemPool").childCount;
                    maxVeggieCount = transform.Find("VeggieItemPool").childCount;
                }
            }


            // Passing needAddCount false only asks whether room remains, while true also reserves
            // it. For example, with a cap of 3 flowers, three reserving calls return true and the
            // fourth returns false. Seed types other than flower and vegetable always get false.
            if (seedType == PlantSeedTypeEnum.FlowerSeed)
            {
                //鲜花
                if (currentFlowerCount < maxFlowerCount)
                {
                    if (needAddCount)
                    {
                        currentFlowerCount = currentFlowerCount + 1;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (seedType == PlantSeedTypeEnum.VeggieSeed)
            {
                if (currentVeggieCount < maxVeggieCount)
                {
                    if (needAddCount)
                    {
                        currentVeggieCount = currentVeggieCount + 1;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            
            return false;
        }

        public ItemFlower GetFlowerItem(ItemFlower mItemFlower,PlantTypeEnum mSeedType)
        {
            // The plant kind is cast to a flower type by its underlying value, so the two enums
            // must list kinds in matching order. The passed item is changed in place and returned.
            mItemFlower.SetFlowerType((FlowerTypeEnum) mSeedType);
            return mItemFlower;
        }

        public ItemConsumable GetVeggie(ItemConsumable mItemVeggie, PlantTypeEnum mSeedType)
        {
            // Only four plant kinds map to foods. Any other kind keeps the item's current food
            // type, and OnValidate runs in every case.
            switch (mSeedType)
            {
                case PlantTypeEnum.Plant01:
                    mItemVeggie.SetFoodType(FoodItemTypes.Lettuce);
                    break;
                case PlantTypeEnum.Plant02:
                    mItemVeggie.SetFoodType(FoodItemTypes.Cauliflower);
                    break;
                case PlantTypeEnum.Plant03:
                    mItemVeggie.SetFoodType(FoodItemTypes.Tomato);
                    break;
                case PlantTypeEnum.Plant04:
                    mItemVeggie.SetFoodType(FoodItemTypes.Potato);
                    break;
                default:
                    break;
            }
            mItemVeggie.OnValidate();
            return mItemVeggie;
        }

        public override void ApplySaveData(SaveData data)
        {
            // Save data is indexed by slot position, so haveSeeds needs at least one entry per
            // slot in plantSlotArray.
            var saveData = (PlantSaveData)data;
            for (int i = 0; i < plantSlotArray.Length; ++i)
            {
                var haveSeed = saveData.haveSeeds[i];
                if (haveSeed.hasSeed)
                {
                    // These defaults are always overwritten by GetPlantType.
                    PlantSeedTypeEnum  seedTypeEnum = PlantSeedTypeEnum.FlowerSeed;
                    PlantTypeEnum    plantTypeEnum = PlantTypeEnum.Plant01;
                    
                    GetPlantType(saveData.haveSeeds[i].plantId,ref seedTypeEnum,ref plantTypeEnum);
                    
                    plantSlotArray[i].SetSlotState((PlantSlotStateEnum)haveSeed.plantState,seedTypeEnum,plantTypeEnum);
                }
                else
                {
                    plantSlotArray[i].SetSlotState(PlantSlotStateEnum.Empty);
                }
            }
            
            // The base data is applied after all slots are restored.
            base.ApplySaveData(data);
            
        }
        
        public override SaveData GetSaveData()
        {
            
            PlantSaveData plantSaveData = new PlantSaveData(base.GetSaveData());
            for (int i = 0; i < plantSlotArray.Length; ++i)
            {
                if (plantSlotArray[i].HasSeed())
                {
                    plantSaveData.haveSeeds[i].hasSeed = true;
                    // A slot with a seed stores the packed id; for example, category value 1 and
                    // kind value 2 store 13. Empty slots store -1 and state 0.
                    plantSaveData.haveSeeds[i].plantId = GetPlantId(plantSlotArray[i].CurrentSeedType,plantSlotArray[i].CurrentPlantType);
                    plantSaveData.haveSeeds[i].plantState = (int)plantSlotArray[i].CurrentPlantState;
                }
                else
                {
                    plantSaveData.haveSeeds[i].hasSeed = false;
                    plantSaveData.haveSeeds[i].plantId = -1;
                    plantSaveData.haveSeeds[i].plantState = 0;

                }
            }

            return plantSaveData;
        }

        public PlantSeed PickUpSeed(PlantSeedTypeEnum seedType,Transform seedAttchTrans)
        {
            // The seed sits at the origin of the caller's transform and stays out of the pool
            // until ReleaseSeed.
            PlantSeed newSeed = PopSeedPool();
            newSeed.SetSeedInfo(seedType);
            newSeed.transform.SetParent(seedAttchTrans);
            newSeed.transform.localPosition = Vector3.zero;
            return newSeed;
        }

        public void ReleaseSeed(PlantSeed mPlantSeed)
        {
            // A null seed is logged and ignored rather than pooled.
            if (mPlantSeed == null)
            {
                Debug.LogError(" the seed is null ");
                 return;
            }
            PushSeedPool(mPlantSeed);
        }

        private void PushSeedPool(PlantSeed mPlantSeed)
        {
            // Returned seeds are parked at the origin of plantSeedParentTrans before reuse.
            mPlantSeed.transform.SetParent(plantSeedParentTrans);
            mPlantSeed.transform.localPosition = Vector3.zero;
            PlantSeedPool.Add(mPlantSeed);
        }

        private PlantSeed PopSeedPool()
        {
            PlantSeed newSeed;
            // An empty pool never fails: it instantiates a fresh seed from the plantSeed prefab.
            if (PlantSeedPool.Count <= 0)
            {
                newSeed = Instantiate(plantSeed, plantSeedParentTrans);
            }
            else
            {
                newSeed = PlantSeedPool[0];
                PlantSeedPool.RemoveAt(0);
            }

            return newSeed;
        }
        
        /// <summary>
        /// 获取植物
        /// </summary>
        /// <param name="mPlantSeedType"></param>
        /// <param name="mSeedType"></param>
        public PlantGrowLogic GetPlantItem(PlantSeedTypeEnum mPlantSeedType,PlantTypeEnum  mSeedType)
        {
            //获取植物，如果池子没有，则创建一个
            int plantId = GetPlantId(mPlantSeedType,mSeedType);
            
            PlantGrowLogic mPlant = null;
            
            List<PlantGrowLogic> plantList;
            
            // An id with no pool list logs an error and returns null. This happens when no prefab
            // produced that id in InitPool and nothing with it was given back.
            if (!PlantPool.TryGetValue(plantId,out plantList))
            {
                //不存在值
                Debug.LogError("don't have the Id ");
            }
            else
            {
                //存在值
                if (plantList.Count > 0)
                {
                    mPlant = plantList[0];
                    plantList.RemoveAt(0);
                }
                else
                {
                    // With an empty list, a new instance is made from a matching prefab. It is
                    // handed out directly and joins the pool only when given back.
                    for (int i = 0; i < plantPrefabArray.Length; ++i)
                    {
                        if (GetPlantId(plantPrefabArray[i].PlantSeedType, plantPrefabArray[i].SeedType) == plantId)
                        {
                            mPlant = CreatePlant(plantPrefabArray[i]);
                        }
                    }
                }
            }

            return mPlant;
        }

        /// <summary>
        /// 归还植物
        /// </summary>
        /// <param name="plant"></param>
        public void GiveBackPlantItem(PlantGrowLogic plant)
        {
            // worldPositionStays false keeps the plant's local position, rotation and scale under
            // poolTrans.
            plant.transform.SetParent(poolTrans,false);
            int id = GetPlantId(plant.PlantSeedType, plant.SeedType);
            List<PlantGrowLogic> plantList;
            // The first return of an id with no list starts one, so GetPlantItem can hand that
            // kind out later even if InitPool made none.
            if (!PlantPool.TryGetValue(id, out plantList))
            {
                var list = new List<PlantGrowLogic>();
                list.Add(plant);
                plantList = list;
                PlantPool.Add(id,plantList );
            }
            else
            {
                plantList.Add(plant);
            }
            
        }

        /// <summary>
        /// 初始化不同种类植物对应的池子
        /// </summary>
        private void InitPool(int poolCount = 3)
        {
            PlantGrowLogic tempPlant = null;
            // Each prefab gets poolCount ready instances under poolTrans, three by default.
            // Dictionary.Add throws if two prefabs share a seed category and plant kind.
            for (int j = 0; j < plantPrefabArray.Length; j++)
            {
                List<PlantGrowLogic> plantList = new List<PlantGrowLogic>(poolCount);
                for (int i = 0; i < poolCount; i++)
                {
                    tempPlant = CreatePlant(plantPrefabArray[j]);
                    
                    plantList.Add(tempPlant);
                }

                if (tempPlant != null)
                {
                    // The key comes from the last instance made, which shares its prefab's
                    // category and kind.
                    PlantPool.Add(GetPlantId(tempPlant.PlantSeedType,tempPlant.SeedType),plantList);
                }
                else
                {
                    Debug.LogError(" tempPlant == null ");
                }

            }
        }
        
        /// <summary>
        /// 创建植物
        /// </summary>
        /// <param name="plant"></param>
        /// <returns></returns>
        private PlantGrowLogic CreatePlant(PlantGrowLogic plant)
        {
            return Instantiate(plant, poolTrans);
        }
        
        /// <summary>
        ///植物ID对照表
        /// </summary>
        /// <param name="mPlantSeedType"></param>
        /// <param name="mSeedType"></param>
        /// <returns></returns>
        private int GetPlantId(PlantSeedTypeEnum  mPlantSeedType,PlantTypeEnum  mSeedType)
        {
            // Packs the pair as category*10 + kind + 1; for example, 1 and 2 give 13. Kind values
            // must stay below 10 for GetPlantType to recover both parts.
            return (int)(mPlantSeedType)*10+(int)mSeedType+1;
        }

        private void GetPlantType(int plantId,ref PlantSeedTypeEnum  mPlantSeedType,ref PlantTypeEnum  mSeedType)
        {
            // Reverses GetPlantId: for 13, (13-1)/10 gives category 1 and (13-1)%10 gives kind 2.
            mPlantSeedType = (PlantSeedTypeEnum)((plantId - 1) / 10);
            mSeedType = (PlantTypeEnum) ((plantId - 1) % 10);
        }
    }
}
