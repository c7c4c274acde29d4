/*
 * Turns backend item data into store UI items for one access point. FetchData keeps the items that
 * have a config for that access point, sorts them by configured placement, pulls one pooled view
 * per item by size, gives each view a grid position, then fills and shows the views. The data list
 * and the view list share indexes throughout. Any failure is logged and raised as
 * DataFetchingException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Exceptions;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
    public static class UIItemDataFetcher
    {
        public static void FetchData(IAPBackendData iapBackendData, IStoreUI ui, string accessPoint, Action<IUIItem> buy, Action<IUIItem,string> playVideo, IScreenInfo screenInfo)
        {
            try
            {
                ui.BackgroundColor = iapBackendData.BackgroundColor;

                var itemsToConsider = GetItemsToConsider(iapBackendData.BackendItemDatas, accessPoint);
                SortIAPItemsBasedOnPlacement(itemsToConsider, accessPoint);
                var uiItems = SpawnItemsFromData(itemsToConsider, ui, accessPoint);
                PlaceItems(uiItems, screenInfo.IsLandscape());

                // itemsToConsider[i] and uiItems[i] belong together because SpawnItemsFromData
                // pulls views in data order.
                for (var i = 0; i < itemsToConsider.Count; i++)
                {
                    FetchDataInUIItem(itemsToConsider[i], accessPoint, buy, playVideo, uiItems[i]);
                    uiItems[i].Show();
                }
            }
            catch (System.Exception e)
            {
                Logger.Log("An error happened when trying to fetch IAP data in one of the ui item. \n" + e.Message + "\n" + e.StackTrace);
                throw new DataFetchingException();
            }
        }

        private static List<BackendItemData> GetItemsToConsider(IEnumerable<BackendItemData> itemsData, string accessPoint)
        {
            // An item with no config for this access point is left out of the store.
            return itemsData.Where(item => item.GetAccessPointConfig(accessPoint) != null).ToList();
        }

        private static void SortIAPItemsBasedOnPlacement(List<BackendItemData> iapItems, string accessPointId)
        {
            // List.Sort is not stable, so items with equal placement values may come out in any
            // order.
            iapItems.Sort((a, b) => IAPItemsPlacementSortingMethod(a, b, accessPointId));
        }

        private static List<IUIItem> SpawnItemsFromData(List<BackendItemData> itemsData, IStoreUI ui, string accessPoint)
        {
            var list = new List<IUIItem>();
            // Every view goes back to its pool first, so leftovers from the previous access point
            // are hidden.
            ui.UILargeItemsPool.RecycleAll();
            ui.UISmallItemsPool.RecycleAll();

            foreach (var itemData in itemsData)
            {
                IUIItem item;
                var size = itemData.GetAccessPointConfig(accessPoint).GetItemSize();
                if (size == ItemSize.Large)
                    item = ui.UILargeItemsPool.PullOut();
                else
                    item = ui.UISmallItemsPool.PullOut();
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Landscape fills columns: small items stack two per column and a large item fills a
        /// column alone. Small, Large, Small, Small, Small gives (0,0), (1,0), (2,0), (2,1), (3,0);
        /// the large item skips past the half-filled first column. Portrait is one column in which
        /// a large item takes two rows: Large, Small, Small gives (0,0), (0,2), (0,3).
        /// </summary>
        public static void PlaceItems(IEnumerable<IUIItem> items, bool isLandscape)
        {
            var x = 0;
            var y = 0;
            foreach (var item in items)
            {
                if (isLandscape)
                {
                    if (item.ItemSize == ItemSize.Large)
                    {
                        if(y > 0)
                        {
                            x++;
                            y = 0;
                        }
                        item.Placement = new ItemPlacement(x, y);
                        x++;
                    }
                    else if (item.ItemSize == ItemSize.Small)
                    {
                        item.Placement = new ItemPlacement(x, y);
                        y++;
                        if (y == 2)
                        {
                            x++;
                            y = 0;
                        }
                    }
                }
                else
                {
                    item.Placement = new ItemPlacement(x, y);
                    y += item.ItemSize == ItemSize.Large ? 2 : 1;
                }
            }
        }

        public static void FetchDataInUIItem(BackendItemData data, string accessPointID, Action<IUIItem> buy, Action<IUIItem,string> playVideo, IUIItem item)
        {
            var accessPointConfigData = data.GetAccessPointConfig(accessPointID);

            item.ID = data.ID;
            
			// The lambda captures this view, so a click reports the view that was filled here.
			item.BuyButton.Click = () => buy(item);

            // With no price, the buy button keeps whatever ButtonData it already had.
            if (!string.IsNullOrEmpty(data.Price))
            {
                item.BuyButton.ButtonData = new ButtonData
                {
                    BackgroundColor = accessPointConfigData.BuyButtonData.BackgroundColor,
                    LabelData = new LabelData
                    {
                        Text = data.Price,
                        TextColor = accessPointConfigData.BuyButtonData.LabelData.TextColor
                    }
                };
            }

            item.Description.LabelData = accessPointConfigData.Description;
            item.Title.LabelData = accessPointConfigData.Title;
            item.Image.ImageURL = accessPointConfigData.ImagePath;
            item.Sticker.StickerData = accessPointConfigData.Sticker;
            // A bought item is greyed out, and Purchase then ignores its clicks.
            item.GreyedOut = data.IsBought;
            Logger.Log("Item " + data.ID + " laid out at " + accessPointID + ", price " + data.Price);
            if (!string.IsNullOrEmpty(accessPointConfigData.VideoPath))
            {
                item.ShowVideoButton();
                item.VideoButton.Click = () => playVideo(item, accessPointConfigData.VideoPath);
            }
        }

        private static int IAPItemsPlacementSortingMethod(BackendItemData itemA, BackendItemData itemB, string accessPoint)
        {
            var a = itemA.GetAccessPointConfig(accessPoint);
            var b = itemB.GetAccessPointConfig(accessPoint);

            return a.Placement.CompareTo(b.Placement);
        }
    }
}
