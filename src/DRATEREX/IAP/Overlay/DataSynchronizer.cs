/*
 * Reconciles backend item data with the store vendor's item data, then settles bundle ownership.
 * SynchronizeData matches items by ID and copies purchase state, and optionally prices, from
 * vendor entries onto backend items. It then builds an ItemNodeTree from the backend items' bundle
 * lists and processes it. ItemNode marks included items bought when their bundle is bought, and
 * marks a bundle bought when its unbought contents cost less than the bundle. The class also
 * converts backend data to vendor descriptions and checks that every access point has an image.
 */
using System.Collections.Generic;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Base.Editor;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay
{
    public static class DataSynchronizer
    {
        public static void SynchronizeDataWithCachedPrice(List<IAPVendorData> iapBaseData, IAPBackendData backendData)
        {
            SynchronizeData(true, iapBaseData, backendData);
        }

        public static void SynchronizeData(bool useCachedPrice, List<IAPVendorData> vendorDatas, IAPBackendData backendData)
        {
            DRATEREX.IAP.IAP.Logger.Log("Synchronize data from IAP Base with backend data.");
            // A null vendor list returns before anything changes: purchase flags are not reset and
            // the bundle tree is not run.
            if (vendorDatas == null)
            {
                return;
            }

            foreach(BackendItemData backendItemData in backendData.BackendItemDatas)
            {
                // Every item starts unbought, so an item with no vendor entry ends unbought; if
                // several vendor entries share its ID, the last one wins.
                backendItemData.IsBought = false;
                foreach (IAPVendorData vendorData in vendorDatas)
                {
                    if ( vendorData.ID == backendItemData.ID)
                    {
                        // Vendor prices replace backend prices only when useCachedPrice is true;
                        // Flow passes true when the platform does not use backend prices.
                        if(useCachedPrice)
                            backendItemData.Price = vendorData.ItemPrice;

                        backendItemData.IsBought = vendorData.IsBought;
                    }
                }
            }

            var nodeTree = new ItemNodeTree(backendData.BackendItemDatas);
            nodeTree.Process();


        }

        public static IAPVendorData[] ConvertBackendDataToVendorData(IAPBackendData backendData)
        {
            BackendItemData[] backendItemDatas = backendData.BackendItemDatas;
            var itemDescriptions = new IAPVendorData[backendItemDatas.Length];
            for (int i = 0; i < backendItemDatas.Length; i++ )
            {
                BackendItemData backendItemData = backendItemDatas[i];
                // The title is the first access point's title text, or the item ID when the item
                // has no access point configs.
                string title = backendItemData.AccessPointConfigs.Length > 0
                                   ? backendItemData.AccessPointConfigs[0].Title.Text
                                   : backendItemData.ID;

                itemDescriptions[i] = new IAPVendorData(title, backendItemData.Price,
                                                        (int)backendItemData.GetItemType(), backendItemData.ID);

            }

            return itemDescriptions;
        }

        public static bool CheckDataIntegrity(IAPBackendData data, out string errors)
        {
            // Each item contributes at most one message, for its first access point with an empty
            // image path; messages are joined with no separator.
            errors = string.Empty;
            bool isValid = true;
            foreach (BackendItemData itemData in data.BackendItemDatas)
            {
                foreach (AccessPointConfig accessPointConfig in itemData.AccessPointConfigs)
                {
                    if (string.IsNullOrEmpty(accessPointConfig.ImagePath))
                    {
                        errors += "Image of " + itemData.ID + " is missing in access point " + accessPointConfig.ID;
                        isValid = false;
                        break;
                    }
                }
            }

            return isValid;
        }
    }

    public class ItemNode
    {
        public ItemNode(BackendItemData backendItemData)
        {
            ItemData = backendItemData;
        }

        public void AddChild(ItemNode node)
        {
            _children.Add(node);
            // Links run both ways, and a node gets several parents when more than one bundle
            // includes it.
            node._parent.Add(this);
        }

        public BackendItemData ItemData { get; private set; }

        private readonly List<ItemNode> _children = new List<ItemNode>(10);
        private readonly List<ItemNode> _parent = new List<ItemNode>(10);


        private void Buy()
        {
            ItemData.IsBought = true;
        }

        /// <summary>
        /// Walks up the parents recursively and returns every parentless ancestor, or the node
        /// itself if it has no parent; an ancestor reachable by two paths appears twice.
        /// </summary>
        public List<ItemNode> GetRoots()
        {
            var roots = new List<ItemNode>();

            if (_parent.Count == 0)
            {
                return new List<ItemNode>(new[]{this});
            }

            foreach (var parent in _parent)
            {
                roots.AddRange(parent.GetRoots());
            }

            return roots;
        }

        public void ProcessChildren()
        {
            // A bought bundle marks each child bought before the child processes its own children,
            // so ownership flows down through nested bundles.
            foreach (var child in _children)
            {
                if (ItemData.IsBought)
                {
                    DRATEREX.IAP.IAP.Logger.Log("Buying " + child.ItemData.ID + " because " + ItemData.ID + " is bought.");
                    child.Buy();
                }
                child.ProcessChildren();
            }

            if (UnpurchasedChildrenCheaper())
            {
                DRATEREX.IAP.IAP.Logger.Log("Buying " + ItemData.ID + "  because remaining items in bundle is cheaper.");
                ItemData.IsBought = true;
            }
        }

        /// <summary>
        /// Returns false for a node with no children or with a price that does not parse; otherwise
        /// it compares the node's price with GetChildrenPrice. Example: a bundle parsed as 5, with
        /// unbought child A parsed as 2 and bought child C that has no children, gives 2 + 0 = 2;
        /// that is below 5, so the bundle is marked bought.
        /// </summary>
        private bool UnpurchasedChildrenCheaper()
        {
            if (_children.Count == 0)
            {
                return false;
            }

            float price;
            bool parsingFailed = !PriceParser.ParsePrice(ItemData.Price, out price);

            if (parsingFailed)
            {
                return false;
            }

            float childrenPrice = GetChildrenPrice();
            DRATEREX.IAP.IAP.Logger.Log(ItemData.ID + " Price = " + ItemData.Price + ", items not bought value = " + childrenPrice);
            return childrenPrice < price;
        }

        /// <summary>
        /// Sums the prices of unbought children, skipping any whose price does not parse; a bought
        /// child adds the unbought value of its own children instead, recursively.
        /// </summary>
        private float GetChildrenPrice()
        {
            float childrenPrice = 0;
            foreach (var child in _children)
            {
                if (!child.ItemData.IsBought)
                {
                    float childPrice;
                    bool parsingSucceeded = PriceParser.ParsePrice(child.ItemData.Price, out childPrice);

                    if (parsingSucceeded)
                    {
                        childrenPrice += childPrice;
                    }
                }
                else
                {
                    childrenPrice += child.GetChildrenPrice();
                }
            }

            return childrenPrice;
        }
    }

    public class ItemNodeTree
    {
        public ItemNodeTree(BackendItemData[] backendItemDatas)
        {
            _backendItemDatas = backendItemDatas;
            CreateNodes();
            LinkNodes();
        }

        /// <summary>
        /// Collects the roots of every node into a set so each root is processed once, then
        /// processes each root's subtree; an item included in two bundles is processed under each.
        /// </summary>
        public void Process()
        {
            var itemNodeRoots = new HashSet<ItemNode>();

            foreach (var node in _nodes)
            {
                var trueRoots = node.GetRoots();
                foreach (var itemNode in trueRoots)
                {
                    itemNodeRoots.Add(itemNode);
                }
            }

            foreach (var itemNodeRoot in itemNodeRoots)
            {
                itemNodeRoot.ProcessChildren();
            }

        }

        private void CreateNodes()
        {
            _nodes = new List<ItemNode>();
            foreach (var backendItemData in _backendItemDatas)
            {
                _nodes.Add(new ItemNode(backendItemData));
            }
        }

        private void LinkNodes()
        {
            foreach (var node in _nodes)
            {
                if (node.ItemData.BundleIncludedItems != null)
                {
                    foreach (var includedItem in node.ItemData.BundleIncludedItems)
                    {
                        // Included IDs are resolved against this item list; an ID with no matching
                        // item is ignored.
                        var includedItemNode = _nodes.Find(x => x.ItemData.ID == includedItem);

                        if (includedItemNode != null)
                        {
                            node.AddChild(includedItemNode);
                        }
                    }
                }
            }
        }

        private BackendItemData[] _backendItemDatas;
        private List<ItemNode> _nodes;

    }

}
