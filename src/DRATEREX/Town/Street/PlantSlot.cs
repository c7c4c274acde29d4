/*
 * Tracks one garden bed through its growth states and drives the plant visuals, sounds and
 * harvest. A seed arrives through the SeedPlant event or SetSlotState. Watering makes Update
 * replace the seed with a plant of random type. While light is on or watering continues, PlantGlow
 * advances the state one step about every second until the plant object rejects a stage. At that
 * point the flower or veggie ItemGenerator is shown. When it produces an item, the slot passes the
 * item to PlantGrowManage and resets to Empty. When that item's drag ends, the generator is hidden
 * and the bed shows as undug.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class PlantSlot : MonoBehaviour, IInitializeable
    {
        [SerializeField] private PlantTypeEnum currentPlantType;
        [SerializeField] private PlantSeedTypeEnum currentSeedType;
        [SerializeField] private PlantSlotStateEnum currentState;
        [SerializeField] private Transform plantAttchTrans;
        [SerializeField] private Transform seedAttchTrans;

        [SerializeField] private PlantGrowManage plantManage;
        [SerializeField] private SortedRendererController SortedRenderer;
        [SerializeField] private int slotId;

        [SerializeField] private ItemGenerator flowerItemGenerator;
        [SerializeField] private ItemGenerator veggieItemGenerator;
        [SerializeField] private Transform haveSpotTrans;
        [SerializeField] private Transform haveNotSpotTrans;
        [SerializeField] private EffectController fullPlantEffect;
        [SerializeField] private string mSeedGrowSound = "Seed_Grow";
        [SerializeField] private string mFullPlantSound = "ChristmasStar";

        private readonly string WaterCan = House1Items.WateringCan.ToString();

        private int soundID = -1;
        /// <summary>
        /// The same WeakDelegate instances are kept in fields so CleanData can remove exactly the
        /// listeners InitData added.
        /// </summary>
        private WeakDelegate<SwitchStatusEnum> weakLightStatus;
        private WeakDelegate<SeedPlantParam> weakPlantSeed;
        private WeakDelegate<PlantSlot> weakDigSpot;

        public int SlotId
        {
            get { return slotId; }
        }

        public PlantTypeEnum CurrentPlantType
        {
            get { return currentPlantType; }
        }

        public PlantSeedTypeEnum CurrentSeedType
        {
            get { return currentSeedType; }
        }

        public PlantSlotStateEnum CurrentPlantState
        {
            get { return currentState; }
        }

        private ItemGenerator mItemGenerator;
        private ItemDraggable itemDrag;

        private bool bWatering;
        private bool bLight;
        private bool bFinishGrow;
        /// <summary>
        /// Seconds gathered in PlantGlow toward the next growth step; reset to 0 on each step and
        /// by RestPlantSlot.
        /// </summary>
        private float addtime;

        private const int Glow_Interval_Time = 1;
        private PlantGrowLogic currentPlant;
        private PlantSeed mPlantSeed;
        /// <summary>
        /// Last canMove value passed to PlantSeedInSlot; a repeated call with the same value
        /// returns early.
        /// </summary>
        private bool bLastSeedPlantStatus;
        /// <summary>
        /// Cleared while SetSlotState restores a state, so the growth sound and full-plant effect
        /// stay silent during the restore.
        /// </summary>
        private bool bCanPlaySound;
        
        public void Initialize()
        {
            InitData();
            SortedRenderer.Initialize();
        }

        private void OnDestroy()
        {
            CleanData();
        }
        
        private void Update()
        {
            if (currentState == PlantSlotStateEnum.Empty ) return;

            switch (currentState)
            {
                case PlantSlotStateEnum.HasSeed:
                    if (bWatering)
                    {
                        plantManage.ReleaseSeed(mPlantSeed);
                        mPlantSeed = null;
                        // Random.Range with int bounds excludes the upper one, so the plant type
                        // is enum value 0, 1, 2 or 3.
                        PickUpPlant(currentSeedType, (PlantTypeEnum)Random.Range(0, 4));
                    }

                    break;
                case PlantSlotStateEnum.HasSmallPlant_1:
                case PlantSlotStateEnum.HasSmallPlant_2:
                case PlantSlotStateEnum.HasSmallFlower:
                case PlantSlotStateEnum.HasBigFlower:
                    if (bLight || bWatering)
                    {
                        PlantGlow();
                    }

                    break;
                case PlantSlotStateEnum.FullPlant:
                    if (!bFinishGrow)
                    {
                        if (bLight || bWatering)
                        {
                            PlantGlow();
                        }
                    }
                    break;
                // States not listed above, such as any after FullPlant, hand out the harvest once,
                // guarded by bFinishGrow.
                default:
                    if (!bFinishGrow)
                    {
                        bFinishGrow = true;
                        PickUpFullPlantItme();
                    }
                    break;
            }
        }

        public bool HasSeed()
        {
            return !(currentState == PlantSlotStateEnum.Empty);
        }

        public bool CanSeedPlant(PlantSeed mPlantSeed)
        {
            if (mPlantSeed == null) return false;
            
            // Depends on enum order: Empty, HasSeed and anything declared before HasSeed pass.
            // CanSeed gets false here, while OnSeedPlant and DelayCountSeed pass true.
            return currentState <= PlantSlotStateEnum.HasSeed && plantManage.CanSeed(mPlantSeed.PlantSeedType, false);
        }

        public Transform GetSeedParent()
        {
            return seedAttchTrans;
        }

        public void SetSlotState(PlantSlotStateEnum state)
        {
            currentState = state;
        }

        public void SetSlotState(PlantSlotStateEnum state, PlantSeedTypeEnum mPlantSeedType, PlantTypeEnum mPlantType)
        {
            // Empty is rejected; the one-argument overload sets any state directly.
            if (state == PlantSlotStateEnum.Empty) return;

            bCanPlaySound = false;

            if (state == PlantSlotStateEnum.HasSeed)
            {
                mPlantSeed = plantManage.PickUpSeed(mPlantSeedType, seedAttchTrans);
                currentSeedType = mPlantSeedType;
                currentState = state;
            }
            else if(!PickUpPlant(mPlantSeedType, mPlantType , state))
            {
                PickUpFullPlantItme();
                bFinishGrow = true;
            }

            // Runs 0.2 s later for every restored state, not only HasSeed.
            StartCoroutine(DelayCountSeed(mPlantSeedType));
            
            haveSpotTrans.gameObject.SetActive(true);
            haveNotSpotTrans.gameObject.SetActive(false);

            bCanPlaySound = true;
        }

        private System.Collections.IEnumerator DelayCountSeed(PlantSeedTypeEnum mPlantSeedType)
        {
            yield return new WaitForSeconds(0.2f);

            plantManage.CanSeed(mPlantSeedType, true);
        }

        public void RestPlantSlot()
        {
            bWatering = false;
            bFinishGrow = false;
            bLastSeedPlantStatus = false;
            addtime = 0;

            currentState = PlantSlotStateEnum.Empty;

            // currentPlant is handed back to PlantGrowManage, but the field keeps its reference.
            plantManage.GiveBackPlantItem(currentPlant);

            currentPlantType = PlantTypeEnum.Plant01;
            currentSeedType = PlantSeedTypeEnum.FlowerSeed;

            // This only unsubscribes; the generator stays visible until OnItemDragEnd hides it.
            if (mItemGenerator)
            {
                mItemGenerator.OnItemGenerated -= OnItemGenerated;
            }
            
            haveSpotTrans.gameObject.SetActive(false);
            haveNotSpotTrans.gameObject.SetActive(true);
        }
        
        private void InitData()
        {
            var weakSelf = new System.WeakReference(this);
            // The weak reference is read back at once while this slot is still referenced, so
            // target is this instance and its methods are bound into each WeakDelegate.
            PlantSlot target = (PlantSlot)weakSelf.Target;
            weakLightStatus = new WeakDelegate<SwitchStatusEnum>(weakSelf, target.PlantLightStatus);
            weakPlantSeed = new WeakDelegate<SeedPlantParam>(weakSelf, target.OnSeedPlant);
            weakDigSpot = new WeakDelegate<PlantSlot>(weakSelf, target.OnDigSpot);
            
            TSingleton<EventManager>.instance.AddListener<SwitchStatusEnum>(EventDefineEnum.PlantLightState, weakLightStatus);
            TSingleton<EventManager>.instance.AddListener<SeedPlantParam>(EventDefineEnum.SeedPlant, weakPlantSeed);
            TSingleton<EventManager>.instance.AddListener<PlantSlot>(EventDefineEnum.DigSpotByShovel, weakDigSpot);

            // Both generators start hidden; PickUpFullPlantItme shows the one that matches the
            // seed type.
            flowerItemGenerator.gameObject.SetActive(false);
            veggieItemGenerator.gameObject.SetActive(false);
            bWatering = false;
            bLight = false;
            bFinishGrow = false;
            bLastSeedPlantStatus = false;
            bCanPlaySound = true;
        }

        private void CleanData()
        {
            TSingleton<EventManager>.instance.RemoveListener<SwitchStatusEnum>(EventDefineEnum.PlantLightState, weakLightStatus);
            TSingleton<EventManager>.instance.RemoveListener<SeedPlantParam>(EventDefineEnum.SeedPlant, weakPlantSeed);
            TSingleton<EventManager>.instance.RemoveListener<PlantSlot>(EventDefineEnum.DigSpotByShovel, weakDigSpot);
            
            if (mItemGenerator)
            {
                mItemGenerator.OnItemGenerated -= OnItemGenerated;
                mItemGenerator = null;
            }

            if (itemDrag)
            {
                itemDrag.OnItemDragEnd -= OnItemDragEnd;
                itemDrag = null;
            }
        }

        private void PlantLightStatus(SwitchStatusEnum status)
        {
            // Any status other than OpenStatus counts as light off.
            bLight = status == SwitchStatusEnum.OpenStatus;
        }

        private void OnSeeedComplete(PlantSeedTypeEnum mPlantSeedType)
        {
            if (mPlantSeed)
            {
                // Unsubscribes after the first completion and records the seed type that the seed
                // reports.
                mPlantSeed.SeeedComplete -= OnSeeedComplete;
                currentSeedType = mPlantSeedType;
            }
        }
        
        public void OnWaterPlant(bool bWater)
        {
            if (currentState == PlantSlotStateEnum.Empty) return;
            WaterToPlant(bWater);
        }

        private void OnSeedPlant(SeedPlantParam mPlantSeedParam)
        {
            if (mPlantSeedParam == null || mPlantSeedParam.plantSeed == null) return;
            // Every slot receives the event, and each one ignores parameters meant for another
            // slotId.
            if (mPlantSeedParam.slotId != slotId) return;
            // A seed is accepted only by an empty slot whose CanSeed check passes, and only when
            // ItemStatus is OpenStatus; in every other case PlantSeedInSlot is told the seed
            // cannot move here.
            if (currentState == PlantSlotStateEnum.Empty && plantManage.CanSeed(mPlantSeedParam.plantSeed.PlantSeedType, true))
            {
                PlantSeedInSlot(mPlantSeedParam.plantSeed, mPlantSeedParam.ItemStatus == SwitchStatusEnum.OpenStatus);
            }
            else
            {
                PlantSeedInSlot(mPlantSeedParam.plantSeed, false);
            }
        }

        private void OnDigSpot(PlantSlot mPlantSlot)
        {
            if (mPlantSlot == null) return;
            if (mPlantSlot.SlotId != slotId) return;
            
            haveSpotTrans.gameObject.SetActive(true);
            haveNotSpotTrans.gameObject.SetActive(false);
        }

        private void OnItemGenerated(ItemDraggable item)
        {            
            if (itemDrag)
            {
                itemDrag.OnItemDragEnd -= OnItemDragEnd;
                itemDrag = null;
            }

            if (currentSeedType == PlantSeedTypeEnum.FlowerSeed)
            {
                // The generated item is cast to ItemFlower here and to ItemConsumable below, so
                // each generator must produce that type or the cast throws InvalidCastException.
                itemDrag = plantManage.GetFlowerItem((ItemFlower)item, currentPlantType);
            }
            else if (currentSeedType == PlantSeedTypeEnum.VeggieSeed)
            {
                itemDrag = plantManage.GetVeggie((ItemConsumable) item, currentPlantType);
            }

            itemDrag.OnItemDragEnd += OnItemDragEnd;
            
            // Resets as soon as the item exists, so the slot is Empty again while the generator is
            // still shown.
            RestPlantSlot();
        }
        
        private void OnItemDragEnd(ItemDraggable itemDraggable)
        {
            itemDraggable.OnItemDragEnd -= OnItemDragEnd;

            if (mItemGenerator)
            {
                mItemGenerator.gameObject.SetActive(false);
            }
            
            haveSpotTrans.gameObject.SetActive(false);
            haveNotSpotTrans.gameObject.SetActive(true);
        }
        
        private void PlantSeedInSlot(PlantSeed other, bool canMove)
        {
            if (other == null) return;

            // Only a change of canMove reaches the seed: the sequence true, true, false calls
            // CanMoveToTarget twice.
            if (bLastSeedPlantStatus == canMove) return;

            other.CanMoveToTarget(seedAttchTrans.position, canMove);

            if (canMove)
            {
                mPlantSeed = other;
                currentState = PlantSlotStateEnum.HasSeed;

                mPlantSeed.SeeedComplete += OnSeeedComplete;
            }

            bLastSeedPlantStatus = canMove;
        }

        private void WaterToPlant(bool canWater)
        {
            bWatering = canWater;
        }

        private void PlantGlow()
        {
            addtime += Time.deltaTime;
            // Glow_Interval_Time is 1 and the test is strictly greater, so with light or water
            // held the state steps about once a second.
            if (addtime > Glow_Interval_Time && !bFinishGrow)
            {
                // Moves to the next enum value, so the growth order is the declaration order of
                // PlantSlotStateEnum.
                currentState = (PlantSlotStateEnum) (currentState + 1);
                addtime = 0;

                // A false return from SetPlaneState ends growth and starts the harvest.
                bool bSeedChange = currentPlant.SetPlaneState(currentState);

                if (!bSeedChange)
                {
                    bFinishGrow = true;
                    PickUpFullPlantItme();
                }
            }
        }

        /// <summary>
        /// Without a state argument a new plant starts at HasSmallPlant_1, as in Update's watering
        /// path. Returns the SetPlaneState result for that state.
        /// </summary>
        private bool PickUpPlant(PlantSeedTypeEnum mPlantSeedType, PlantTypeEnum mPlantType, PlantSlotStateEnum mCurrentState = PlantSlotStateEnum.HasSmallPlant_1)
        {
            PlaySound(mSeedGrowSound);

            currentPlantType = mPlantType;
            currentSeedType = mPlantSeedType;
            currentState = mCurrentState;

            currentPlant = plantManage.GetPlantItem(mPlantSeedType, currentPlantType);
            // worldPositionStays false keeps the plant's local values, so it takes its pose
            // relative to the attach point.
            currentPlant.transform.SetParent(plantAttchTrans, false);
            bool bSeedChange = currentPlant.SetPlaneState(currentState);

            return bSeedChange;
        }

        private void PickUpFullPlantItme()
        {
            // Skipped during a restore, so loading a grown slot plays no effect.
            if (bCanPlaySound)
            {
                fullPlantEffect.Play();
                PlaySound(mFullPlantSound);
            }

            mItemGenerator = null;

            if (currentSeedType == PlantSeedTypeEnum.FlowerSeed)
            {
                mItemGenerator = flowerItemGenerator;
            }
            else if (currentSeedType == PlantSeedTypeEnum.VeggieSeed)
            {
                mItemGenerator = veggieItemGenerator;
            }

            mItemGenerator.gameObject.SetActive(true);

            // Added each time a plant finishes growing; RestPlantSlot and CleanData remove it.
            mItemGenerator.OnItemGenerated += OnItemGenerated;
        }

        private void PlaySound(string soundName)
        {
            if(!bCanPlaySound) return;

            if (LocalSceneManager.Instance.SoundPlayer != null)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
                // Stopping the previous id first means a new growth or harvest sound cuts off the
                // one this slot played before.
                soundID = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
            }
        }
    }
}
