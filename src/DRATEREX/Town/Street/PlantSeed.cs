/*
 * Represents one seed object that shows the art for its seed category and can fly to a stored
 * target. A caller sets the category with SetSeedInfo and the destination with CanMoveToTarget,
 * then StartMoveToTarget tweens it there over 0.5 s. When the tween ends on an active object, a
 * coroutine waits another 0.5 s, invokes SeeedComplete with the category and clears the move flag.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Street
{
    public class PlantSeed : MonoBehaviour
    {
        [SerializeField] private SVGAsset[] seedSVGAsset;
        
        [SerializeField] private SVGRenderer currentSVGRender;

        private PlantSeedTypeEnum seedType;
        public PlantSeedTypeEnum PlantSeedType
        {
            get { return seedType; }
        }

        private Vector3 targetPosition;

        private bool canMoveToTarget = false;
        
        public  TDelegate<PlantSeedTypeEnum>  SeeedComplete;

        private void Awake()
        {
            canMoveToTarget = false;
        }

        void OnDestroy()
        {
            transform.DOKill();
        }
        
        void DOMoveComplete()
        {
            transform.DOKill();
            // StartCoroutine cannot run on an inactive object, so an inactive seed skips the delay
            // and the callback does not fire.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(DelayHideSeed());
            }
        }
        
        public void CanMoveToTarget(Vector3 mTargetVec,bool canMove)
        {
            canMoveToTarget = canMove;
            targetPosition = mTargetVec;
        }

        public void SetSeedInfo(PlantSeedTypeEnum mSeedType)
        {
            seedType = mSeedType;
            // Art is chosen by the category's underlying value, so seedSVGAsset needs an entry for
            // each category value.
            currentSVGRender.vectorGraphics = seedSVGAsset[(int) mSeedType];
        }
        
        public void StartMoveToTarget()
        {
           // Moves in world space to the position last given to CanMoveToTarget; the
           // canMoveToTarget flag is not checked here.
           transform.DOMove(targetPosition,0.5f).OnComplete(DOMoveComplete);
        }

        IEnumerator DelayHideSeed()
        {
            yield return new WaitForSeconds(0.5f);
            
            if (SeeedComplete != null)
            {
                SeeedComplete.Invoke(seedType);
            }
            
            canMoveToTarget = false;
        }
    }
}
