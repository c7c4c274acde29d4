/*
 * The wanted paper of the police station. A picture printed on it (PNG data) fades in on its
 * picture renderer over the given time, sized to the picture width.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class ItemWanted : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField] private SpriteRenderer picture;
        [SerializeField] private float pictureWidth = 1f;

        private Tweener printTween;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            printTween.Kill();
        }

        public void Print(byte[] pictureData, float duration)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(pictureData);
            picture.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), texture.width / pictureWidth);

            printTween.Kill();
            printTween = DOTween.To(alpha => picture.color = new Color(1f, 1f, 1f, alpha), 0f, 1f, duration);
        }
    }
}
