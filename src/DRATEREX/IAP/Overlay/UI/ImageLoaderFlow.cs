/*
 * Shows store item images, taking cached ones from disk at once and fetching uncached ones from
 * the web one at a time, half a second apart. Both load entry points stop the pending scheduled
 * step and clear the queue before refilling it, so only the newest item set is fetched. Each step
 * pops one item, starts its web load without waiting for it, and schedules the next step while
 * items remain. UnloadImages stops that chain and has ItemImageLoader release every image.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay.UI
{
    public class ImageLoaderFlow : IImageLoaderFlow
    {
        private const float LoadingInterval = 0.5f;

        private readonly ItemImageLoader _imageLoader;
        private readonly IScheduler _scheduler;

        /// <summary>
        /// A stack, so the last item pushed is fetched first.
        /// </summary>
        private readonly Stack<IUIItem> _uiItemsWaitingToBeLoaded = new Stack<IUIItem>();
        /// <summary>
        /// Holds only the latest scheduled step; it is stopped only while the queue is non-empty,
        /// since an empty queue means no step was scheduled.
        /// </summary>
        private int _waitTaskID;

        public ImageLoaderFlow(ItemImageLoader imageLoader, IScheduler scheduler)
        {
            _imageLoader = imageLoader;
            _scheduler = scheduler;
        }

        public void LoadFromDiskAndWebImagesFor(IEnumerable<IUIItem> items)
        {
            if(IsLoading())
                _scheduler.Stop(_waitTaskID);
            
            _uiItemsWaitingToBeLoaded.Clear();
            
            foreach (var item in items)
            {
                if (_imageLoader.IsCached(item.Image.ImageURL))
                    _imageLoader.LoadFromDiskFor(item.Image);
                else
                    _uiItemsWaitingToBeLoaded.Push(item);
            }

            LoadMissingImageFromWebOneByOne(true);
        }

        public void UnloadImages()
        {
            if (IsLoading())
                _scheduler.Stop(_waitTaskID);
            
            _imageLoader.UnloadEveryImages();
            _uiItemsWaitingToBeLoaded.Clear();
        }

        /// <summary>
        /// Only downloads missing images into the cache and displays nothing, because thenDisplay
        /// is false.
        /// </summary>
        public void LoadInBackgroundWebImagesFor(IEnumerable<IUIItem> items)
        {
            if(IsLoading())
                _scheduler.Stop(_waitTaskID);
            
            _uiItemsWaitingToBeLoaded.Clear();
            
            foreach (var item in items)
            {
                if(!_imageLoader.IsCached(item.Image.ImageURL))
                    _uiItemsWaitingToBeLoaded.Push(item);
            }

            LoadMissingImageFromWebOneByOne(false);
        }

        /// <summary>
        /// thenDisplay is passed on so that, once downloaded, the image is loaded from disk and
        /// shown. For three queued items, the first starts now, the second after 0.5 s and the
        /// third after 1 s.
        /// </summary>
        private void LoadMissingImageFromWebOneByOne(bool thenDisplay)
        {
            if (_uiItemsWaitingToBeLoaded.Count > 0)
            {
                var item = _uiItemsWaitingToBeLoaded.Pop();
                _imageLoader.LoadFromWebFor(item.Image, thenDisplay);
            }

            // Checked again after the pop, so the last item schedules no empty step.
            if(_uiItemsWaitingToBeLoaded.Count > 0)
                _waitTaskID = _scheduler.WaitSeconds(LoadingInterval, () =>
                    {
                        LoadMissingImageFromWebOneByOne(thenDisplay);
                    });
        }

        private bool IsLoading()
        {
            return _uiItemsWaitingToBeLoaded.Count > 0;
        }
    }
}
