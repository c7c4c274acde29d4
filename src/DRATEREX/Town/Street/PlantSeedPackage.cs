/*
 * Lets the player drag a seed bag over plant slots to sow seeds. Dragging reparents the bag under
 * a drag transform. Each drag update raycasts for ActionAreas named PlantDirtHoverArea and
 * resolves the PlantSlot two levels above the hit area. For an empty slot it takes a seed from
 * PlantGrowManage and, if the slot accepts it, announces a SeedPlant event and drops the seed.
 * While over an accepting slot the bag is tilted, with an effect and sound. On release it returns
 * to its start position, untilts and sends SeedPlant with CloseStatus. mRePickPlantSeed keeps a
 * new seed from being picked while the previous one waits to fall.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class PlantSeedPackage : MonoBehaviour, IInitializeable, IDPRaycastReceiverSortingProxy, ICameraBlocker
    {
        [SerializeField] private PlantSeedTypeEnum seedType;
        
        [SerializeField] private PlantGrowManage mPlantGrowManage;
        
        [SerializeField] Transform plantSeedBagDragTrans;
        
        [SerializeField] Transform originalrans;
        
        [SerializeField] private int relativeOrder = 0;
        
        /// <summary>
        /// ~0 sets every layer bit, so by default every layer is hit.
        /// </summary>
        [SerializeField] private LayerMask raycastMask = ~0;
        
        [SerializeField] EffectController mSeedEffect;

        [SerializeField] string mSeedSoundName;
        
        Vector3 originalPosition;
        
        Transform originalparentTrans;
        
        private SeedPlantParam param;
        
        protected DPDrag2D drag;
        
        private const string TriggerAreaName = "PlantDirtHoverArea"; 
        
        public PlantSeedTypeEnum PlantSeedType
        {
            get { return seedType; }
        }
        
        private bool canMoveToTarget;

        private bool enableGenerate = true;
        
        /// <summary>
        /// Tilt applied while the bag is over a slot that accepts the seed.
        /// </summary>
        private Vector3 closeHoleVector = new Vector3(0f,0f,90f);
        
        /// <summary>
        /// PlantSlots keyed by the slot object's name. Slots sharing a name share one entry, and a
        /// null lookup result is cached too.
        /// </summary>
        private Dictionary<string,PlantSlot> cachePlantSlotDic;
        
        private IDPRaycastReceiverSortingProxy sortingProxy;

        void IInitializeable.Initialize()
        {
            param = new SeedPlantParam();

            drag = GetComponent<DPDrag2D>();
            if (drag)
            {
                drag.OnDragEnd += OnDragEnd;
                drag.OnDragging += OnDragging;
                drag.OnDragStart += OnDragStart;
            }

            // The search starts at the parent, so this object's own proxy implementation is not
            // found.
            sortingProxy = transform.parent.GetComponentInParent<IDPRaycastReceiverSortingProxy>();
            
            
            // The drag-end return point is the world position of originalrans at initialization;
            // moving that transform later does not change it.
            originalPosition =  originalrans.position;
            originalparentTrans = transform.parent;
            cachePlantSlotDic = new Dictionary<string, PlantSlot>(10);

            // Picking is allowed from the start.
            mRePickPlantSeed = true;
        }

        int IDPRaycastReceiverSortingProxy.GetSortingLayerValue()
        {
            return sortingProxy == null ? 0 : sortingProxy.GetSortingLayerValue();
        }
        
        int IDPRaycastReceiverSortingProxy.GetOrderInLayer()
        {
            // Orders this bag relative to the enclosing proxy; for example, parent order 5 with
            // relativeOrder 2 gives 7. Without a proxy, 0 is returned.
            return sortingProxy == null ? 0 : sortingProxy.GetOrderInLayer() + relativeOrder;
        }

        void OnDestroy()
        {
            if (drag)
            {
                drag.OnDragEnd -= OnDragEnd;
                drag.OnDragging -= OnDragging;
                drag.OnDragStart -= OnDragStart;
            }
            
            cachePlantSlotDic.Clear();
            cachePlantSlotDic = null;
            
            transform.DOKill();
        }

        /// <summary>
        /// 拖拽开始
        /// </summary>
        /// <param name="drag"></param>
        void OnDragStart(DPDrag drag)
        {
            // Kills a return tween still running from a previous drag before taking the bag.
            transform.DOKill();
            // Keeping the world position stops the bag from jumping when reparented.
            transform.SetParent(plantSeedBagDragTrans,true);
        }

        /// <summary>
        /// 拖拽结束
        /// </summary>
        /// <param name="drag"></param>
        void OnDragEnd(DPDrag drag)
        {
            // DOMoveComplete restores the original parent only after the 0.5 s return tween
            // finishes.
            transform.DOMove(originalPosition, 0.5f).OnComplete(DOMoveComplete);
            
            if (mCurrentCloseHoleState)
            {
                mCurrentCloseHoleState = false;
                SeedRotationAnimation(false);
            }
            
            // The shared param still carries the last slot id it was given.
            param.ItemStatus = SwitchStatusEnum.CloseStatus;
            EventManager.instance.SendEvent(EventDefineEnum.SeedPlant,param);
        }
        
        void OnDragging(DPDrag drag)
        {
            //判断与那个区域碰撞
            //如果与区域碰撞，则先改变植物种类，再改变生长阶段
            bool bClose = false;
            
            if (SortedRaycaster.RaycastForwardUnsorted<ActionArea>(transform.position, raycastMask, out draggingHooverTriggers))
            {
                //撞上时判断此ActionArea选中的是否为种子种植区
                foreach (var trigger in draggingHooverTriggers)
                {
                    // Areas inside this bag are skipped, and only the dirt hover area counts.
                    if (!IsParentOf(trigger.transform) && trigger.name.Equals(TriggerAreaName))
                    {
                        //开始判断是那个PlantSlot--》区域对应的父物体名
                        var objTransform = trigger.transform.parent.parent;
                        PlantSlot mPlantSlot;
                        if (!cachePlantSlotDic.TryGetValue(objTransform.name, out mPlantSlot))
                        {
                            //缓存中不存在PlantSlot 获取一份加入缓存
                            {
                                mPlantSlot = objTransform.GetComponent<PlantSlot>();
                                cachePlantSlotDic.Add(objTransform.name,mPlantSlot);
                            }
                        }

                        // A trigger whose grandparent has no PlantSlot ends this update early,
                        // leaving the tilt state unchanged.
                        if (mPlantSlot == null)
                        {
                            return;
                        }

                        param.slotId = mPlantSlot.SlotId;
                        param.plantSeed = null;
                        
                       

                       // A seed is picked only when picking is allowed and the slot is empty. It
                       // is moved under the slot's seed parent before the slot is asked to accept
                       // it.
                       if (mRePickPlantSeed && !mPlantSlot.HasSeed())
                       {
                           mRePickPlantSeed = false;
                           mPlantSeed = mPlantGrowManage.PickUpSeed(seedType, transform);
                           mPlantSeed.transform.SetParent(mPlantSlot.GetSeedParent());
                           
                           if (mPlantSlot.CanSeedPlant(mPlantSeed))
                           {
                               StartCoroutine(FallOutSeed(mPlantSlot));
                           }
                           else
                           {
                               // A rejected seed goes back to the pool at once, and picking is
                               // allowed again.
                               mPlantGrowManage.ReleaseSeed(mPlantSeed);
                               mPlantSeed = null;
                               mRePickPlantSeed = true;
                           }
                       }
                       
                       // Checked on every update, also for a seed picked on an earlier update. The
                       // tilt, effect and sound start only on the change into the tilted state.
                       if (mPlantSlot.CanSeedPlant(mPlantSeed))
                       {
                           if (!mCurrentCloseHoleState)
                           {
                               SeedRotationAnimation(true);
                               mCurrentCloseHoleState = true;
                               //播放关闭孔的时候播放种子下落中的特效
                               mSeedEffect.Play();
                               PlaySound();
                           }
                           bClose = true;
                       }
                    }
                }
            }
 
            // No accepting slot this update, so untilt only if the bag was tilted.
            if (!bClose)
            {
                if (bClose != mCurrentCloseHoleState)
                {
                    mCurrentCloseHoleState = false;
                    SeedRotationAnimation(false);
                }
            }
        }

        void DOMoveComplete()
        {
            transform.DOKill();
            transform.SetParent(originalparentTrans,true);
            // Forgets the last picked seed once the bag is home; the seed is not returned to the
            // pool here.
            mPlantSeed = null;
        }

        IEnumerator FallOutSeed(PlantSlot mPlantSlot)
        {
            // Waiting for the end of the frame lets the current drag update finish before the
            // event goes out.
            yield return new WaitForEndOfFrame();
            param.ItemStatus = SwitchStatusEnum.OpenStatus;
            param.slotId = mPlantSlot.SlotId;
            param.plantSeed = mPlantSeed;
            EventManager.instance.SendEvent(EventDefineEnum.SeedPlant,param);
            
            // After 0.1 s the seed flies to its target, and only then may another seed be picked.
            yield return new WaitForSeconds(0.1f);
            mPlantSeed.StartMoveToTarget();
            mRePickPlantSeed = true;
        }
        
        private List<ActionArea> draggingHooverTriggers;

        private bool IsParentOf(Transform obj)
        {
            // Also true for this bag's own transform, since IsChildOf counts the transform itself.
            return obj.IsChildOf(this.transform);
        }

        /// <summary>
        /// 旋转动画
        /// </summary>
        private void SeedRotationAnimation(bool bCloseHole)
        {
            if (bCloseHole)
            {
                transform.DORotate(closeHoleVector, 0.2f);
            }
            else
            {
                transform.DORotate(Vector3.zero, 0.2f);
            }
        }

        private bool mCurrentCloseHoleState;
        
        private PlantSeed mPlantSeed;
        
        /// <summary>
        /// 是否重新拿取种子
        /// </summary>
        private bool mRePickPlantSeed;

        /// <summary>
        /// 当前种植的声音
        /// </summary>
        private int soundID = -1;
        
        private void PlaySound()
        {
            if (LocalSceneManager.Instance.SoundPlayer != null)
            {
                // Stops the sound started by the previous call, using its stored id, before
                // playing the next one at this bag's transform.
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID, -1);
                soundID = LocalSceneManager.Instance.SoundPlayer.Play(mSeedSoundName, transform);
            }
        }
    }
}
