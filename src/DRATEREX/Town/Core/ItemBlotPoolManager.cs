/*
 * Makes blots: a blot item from the item pool, coloured, flies from where it is spilled to where
 * it lands and then attaches to what lies there (or falls below it).
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemBlotPoolManager : MonoBehaviour
    {
        private const float flyTime = 0.5f;
        private const float jumpPower = 1f;

        private static ItemBlotPoolManager _instance;

        [SerializeField] private int blotItemId = (int)SharedType.ItemBlot;

        public static ItemBlotPoolManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<ItemBlotPoolManager>();
                    if (_instance == null)
                    {
                        _instance = new GameObject("ItemBlotPoolManager").AddComponent<ItemBlotPoolManager>();
                    }
                }
                return _instance;
            }
        }

        public ItemBlot CreateBlot(Vector3 endPosition, Vector3 startPosition, Color color)
        {
            ItemBlot blot = ItemDraggablePoolManager.Instance.GetItem(blotItemId) as ItemBlot;
            if (blot == null)
            {
                return null;
            }

            blot.Initialize();
            blot.UniqueDataID = UniqueIDGenerator.GenerateUniqueID();
            blot.SetColor(color);
            blot.transform.position = startPosition;
            blot.transform.DOJump(endPosition, jumpPower, 1, flyTime).OnComplete(() => blot.TryToAttach(null, endPosition));
            return blot;
        }
    }
}
