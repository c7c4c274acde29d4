/*
 * Drives one blackboard painter item that slides up when enabled and back down when cancelled. It
 * also lowers itself when another part of the blackboard takes focus. InitData records the rest
 * height and a raised height 0.5 units above it, then registers four event handlers through
 * WeakDelegate wrappers. CleanData must remove the same wrapper instances, which is why they are
 * kept in fields. Enable and Cancel broadcast BlackBoardItemClick with this item's settings. The
 * other handlers react to clicks, picture drags and the end of painting by moving the item down
 * and switching its collider.
 */
using System;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class PainterItem : BlackboardItem
    {
        private float originalY;
        private float moveUpY;
        private WeakDelegate<BlackBoardPainterParam> weakBlackBoard;
        private BlackBoardPainterParam itemClick;
        private WeakDelegate<BlackBoardPictureParam> weakPicture;
        private WeakDelegate weakFinishPaint;
        private WeakDelegate weakStartDragPicture;

        private BoxCollider2D itemCollider;
        
        public override void InitData()
        {
            base.InitData();

            originalY = transform.localPosition.y;
            moveUpY = originalY + 0.5f;
            itemClick = new BlackBoardPainterParam();
            
            // Each wrapper is built from a weak reference to this object plus a handler; the cast
            // back through reference.Target resolves to this same instance here.
            WeakReference reference = new WeakReference(this);
            weakBlackBoard = new WeakDelegate<BlackBoardPainterParam>(reference,((PainterItem)reference.Target).BlackBoardItemClick);
            weakPicture = new WeakDelegate<BlackBoardPictureParam>(reference,((PainterItem)reference.Target).BlackBoardPictureDrag);
            weakFinishPaint = new WeakDelegate(reference,((PainterItem)reference.Target).BlackBoardFinishPaint);
            weakStartDragPicture = new WeakDelegate(reference,((PainterItem)reference.Target).BlackBoardStartDragPicture);
            
            EventManager.instance.AddListener<BlackBoardPainterParam>(EventDefineEnum.BlackBoardItemClick,weakBlackBoard);
            EventManager.instance.AddListener<BlackBoardPictureParam>(EventDefineEnum.BlackBoardPictureDrag,weakPicture);
            EventManager.instance.AddListener(EventDefineEnum.BlackBoardFinishPaint,weakFinishPaint);
            EventManager.instance.AddListener(EventDefineEnum.BlackBoardPictureStartDrag,weakStartDragPicture);
            
            itemCollider = GetComponent<BoxCollider2D>();
        }

        public override void CleanData()
        {
            base.CleanData();
            
            EventManager.instance.RemoveListener<BlackBoardPainterParam>(EventDefineEnum.BlackBoardItemClick,weakBlackBoard);
            EventManager.instance.RemoveListener<BlackBoardPictureParam>(EventDefineEnum.BlackBoardPictureDrag,weakPicture);
            EventManager.instance.RemoveListener(EventDefineEnum.BlackBoardFinishPaint,weakFinishPaint);
            EventManager.instance.RemoveListener(EventDefineEnum.BlackBoardPictureStartDrag,weakStartDragPicture);
        }

        public override void Enable()
        {
            base.Enable();
            
            SendEvent(SwitchStatusEnum.OpenStatus);
            MoveTo(moveUpY);
        }

        public override void Cancel()
        {
            base.Cancel();
            
            SendEvent(SwitchStatusEnum.CloseStatus);
            MoveTo(originalY);
        }

        /// <summary>
        /// 点击画框
        /// </summary>
        private void BlackBoardItemClick(BlackBoardPainterParam param)
        {
            // Any click on an item of a different type lowers this one. A click from an item of
            // the same type, including this item's own broadcast from SendEvent, leaves it in
            // place.
            if (param.ItemType != BlackboardItemType
                )
            {
                MoveDown();
            }
        }
        
        /// <summary>
        /// 画框照片拖拽
        /// </summary>
        private void BlackBoardPictureDrag(BlackBoardPictureParam param)
        {
            // The collider is turned back on only when the drag reports CloseStatus, but the item
            // is lowered on every drag event whatever its status.
            if (param.dragStatus == SwitchStatusEnum.CloseStatus)
            {
                EnableClick(true);
            }
            MoveDown();
        }

        /// <summary>
        /// 完成绘画
        /// </summary>
        private void BlackBoardFinishPaint()
        {
            // Marks the item inactive and restores clicking without moving it.
            enable = false;
            EnableClick(true);
        }

        /// <summary>
        /// 开始拖动画
        /// </summary>
        private void BlackBoardStartDragPicture()
        {
            // Clicks stay off until a drag event with CloseStatus or BlackBoardFinishPaint turns
            // the collider back on.
            EnableClick(false);
            MoveDown();
        }

        private void MoveDown()
        {
            enable = false;
            MoveTo(originalY);
        }

        private void MoveTo(float targetY)
        {
            // Killing running tweens first stops an earlier up or down move from fighting this
            // one.
            this.transform.DOKill();
            // Duration scales with distance at 0.1 s per unit. For example, a full 0.5 unit rise
            // takes 0.05 s, and a move from halfway takes 0.025 s.
            var time = Mathf.Abs(targetY - this.transform.localPosition.y) * 0.1f;
            this.transform.DOLocalMoveY(targetY, time);
        }

        /// <summary>
        /// Reuses the single itemClick instance for every broadcast, so a listener that keeps the
        /// parameter object sees later overwrites. Because this item also listens for
        /// BlackBoardItemClick, it receives its own event.
        /// </summary>
        private void SendEvent(SwitchStatusEnum status)
        {
            itemClick.ItemStatus = status;
            itemClick.stamp = Stamp;
            itemClick.color = PainterColor;
            itemClick.ItemType = BlackboardItemType;
            itemClick.soundName = SoundName;
            EventManager.instance.SendEvent(EventDefineEnum.BlackBoardItemClick, itemClick);
        }

        private void EnableClick(bool bCanClick)
        {
            itemCollider.enabled = bCanClick;
        }
    }
}
