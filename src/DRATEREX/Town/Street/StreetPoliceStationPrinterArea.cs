/*
 * A printer slot that receives PNG data from the camera. It prints onto the first held item if
 * that item is an ItemWanted, then slides the picture to the move-out point over 2.5s and hands it
 * to the table area. isPrinting stays set during the slide, which blocks a second print.
 */
using DRATEREX.Town.Core;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationPrinterArea : ActionAreaAttach
    {
        [SerializeField]
        private ActionAreaAttach tableArea;
        [SerializeField]
        private Transform moveOutPoint;
        private bool isPrinting;
        private Tweener moveOutTween;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if(moveOutTween != null)
            {
                moveOutTween.Kill();
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            ToggleArea(ObjectState.InActive, true);
        }

        public bool CanPrint()
        {
            // Example: a printer that is empty, or one that is mid-slide, returns false.
            return possessedObjects.Count > 0 && !isPrinting;
        }

        public void Print(byte[] picturedata)
        {
            if (CanPrint())
            {
                LocalSceneManager.Instance.SoundPlayer.Play("SFX_Print", transform);
                var picture = possessedObjects[0] as ItemWanted;
                if (picture != null)
                {
                    picture.Print(picturedata, 1f);
                    MoveOut(picture);
                }
            }
        }

        private void MoveOut(ItemWanted picture)
        {
            isPrinting = true;
            moveOutTween = picture.transform
                .DOMove(moveOutPoint.position, 2.5f)
                .OnComplete(() => { OnMovedOut(picture); });
        }

        private void OnMovedOut(ItemWanted picture)
        {
            isPrinting = false;
            moveOutTween = null;
            // The picture is released from this area and made active before the table area takes
            // it.
            InterruptAction(picture);
            picture.ToggleObject(ObjectState.Active, true);
            tableArea.TriggerAction(picture);
        }
    }
}
