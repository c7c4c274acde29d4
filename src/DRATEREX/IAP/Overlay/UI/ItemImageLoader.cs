/*
 * Loads item images from disk or the web through ISpriteLoader and keeps the disk-loaded ones so
 * repeated requests reuse them. Clients waiting on a URL are tracked, told when loading starts and
 * ends, and get the image content when a disk load finishes. A web download only fills the cache;
 * when display was requested, it is followed by a disk load of the same URL. Failed loads are
 * retried after two seconds. UnloadEveryImages releases stored images, marks in-flight disk loads
 * as cancelled and ends every pending client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.UI
{
    public class ItemImageLoader
    {
        private const float TimeBeforeReload = 2f;
        private enum Source
        {
            Disk,
            Web
        }
        /// <summary>
        /// Images already loaded from disk, looked up by URL so a second client for the same image
        /// needs no new load.
        /// </summary>
        private readonly List<ImageData> _loadedImages = new List<ImageData>();

        /// <summary>
        /// Clients still waiting for a load to end; a client is removed once a disk load for its
        /// URL finishes.
        /// </summary>
        private readonly HashSet<IUIImage> _clients = new HashSet<IUIImage>();
        /// <summary>
        /// URLs with a disk or web load in flight. Since HashSet.Add returns false for a duplicate,
        /// each URL has at most one load of each kind running.
        /// </summary>
        private readonly HashSet<string> _loadingFromDiskImages = new HashSet<string>();
        /// <summary>
        /// URLs whose disk load was in flight during an unload; their result is released, neither
        /// stored nor applied, when it arrives.
        /// </summary>
        private readonly HashSet<string> _loadingFromDiskCancelled = new HashSet<string>();
        private readonly HashSet<string> _loadingFromWebImages = new HashSet<string>();

        /// <summary>
        /// Shared by all web loads, so the value from the latest LoadFromWebFor or unload decides
        /// what every finished download does.
        /// </summary>
        private bool _displayImagesRequested;
        private readonly ISpriteLoader _spriteLoader;
        private readonly IScheduler _scheduler;

        public ItemImageLoader(ISpriteLoader spriteLoader, IScheduler scheduler)
        {
            _spriteLoader = spriteLoader;
            _scheduler = scheduler;
        }

        public bool IsCached(string imageURL)
        {
            return _spriteLoader.IsCached(imageURL);
        }

        /// <summary>
        /// Reuses a stored image at once with no start or end notice; otherwise registers the
        /// client and starts a disk load.
        /// </summary>
        public void LoadFromDiskFor(IUIImage client)
        {
            var loadedImage = GetLoadedImage(client.ImageURL);

            if (loadedImage != null)
            {
                client.ImageContent = loadedImage.ImageContent;
            }
            else
            {
                _clients.Add(client);
                client.InformLoadStarted();
                LoadImageFor(client, Source.Disk);
            }
        }

        public void LoadFromWebFor(IUIImage client, bool displayImageRequested)
        {
            _displayImagesRequested = displayImageRequested;
            _clients.Add(client);
            client.InformLoadStarted();
            LoadImageFor(client, Source.Web);
        }

        public void UnloadEveryImages()
        {
            _displayImagesRequested = false;
            RemoveLoadedImages();
            CancelImagesLoadingFromDisk();
            InformAndRemoveClients();
        }

        private void LoadImageFor(IUIImage client, Source source)
        {
            switch (source)
            {
                case Source.Disk:
                    // A new request clears an earlier cancellation, so this load's result is
                    // applied.
                    _loadingFromDiskCancelled.Remove(client.ImageURL);
                    if (_loadingFromDiskImages.Add(client.ImageURL))
                    {
                        _spriteLoader.LoadSpriteFromDisk(client.ImageURL)
                            .Then(HandleOnImageLoadedFromDisk)
                            .Catch(x =>
                                {
                                    Logger.Log("Loading sprite from disk failed with following error : " + x.Message + "\n" + x.StackTrace);
                                    // After two seconds a failed disk load is retried through the
                                    // web path.
                                    _loadingFromDiskImages.Remove(client.ImageURL);
                                    _scheduler.WaitSeconds(TimeBeforeReload, () => { RetryLoadImageFor(client, Source.Web); });
                                });
                    }
                    break;
                case Source.Web:
                    if (_loadingFromWebImages.Add(client.ImageURL))
                    {
                        _spriteLoader.LoadSpriteFromWeb(client.ImageURL)
                            .Then(() => HandleOnImageLoadedFromWeb(client))
                            .Catch(x =>
                                {
                                    Logger.Log("Loading sprite from web failed with following error : " + x.Message + "\n" + x.StackTrace);
                                    _scheduler.WaitSeconds(TimeBeforeReload, () => { RetryLoadImageFor(client, source); });
                                });
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("source", source, null);
            }
        }

        /// <summary>
        /// After a download the image is in the cache, so when display is wanted, a disk load puts
        /// it on screen; otherwise the client's loading simply ends.
        /// </summary>
        private void HandleOnImageLoadedFromWeb(IUIImage client)
        {
            _loadingFromWebImages.Remove(client.ImageURL);
            
            if(_displayImagesRequested)
                LoadFromDiskFor(client);
            else 
                client.InformLoadEnded();
        }

        private void RemoveLoadedImages()
        {
            foreach (var loadedImage in _loadedImages)
                UnloadImage(loadedImage.ImageContent);
            _loadedImages.Clear();
        }

        /// <summary>
        /// In-flight disk loads cannot be stopped, so they are marked and their results dropped on
        /// arrival.
        /// </summary>
        private void CancelImagesLoadingFromDisk()
        {
            foreach (var loadingFromDiskImage in _loadingFromDiskImages)
                _loadingFromDiskCancelled.Add(loadingFromDiskImage);
        }

        private void InformAndRemoveClients()
        {
            foreach (var client in _clients)
                client.InformLoadEnded();
            _clients.Clear();
        }
        
        private void RetryLoadImageFor(IUIImage client, Source source)
        {
            Logger.Log("Loading image failed, try reloading it for" + client.ImageURL);
            
            switch (source)
            {
                case Source.Disk:
                    _loadingFromDiskImages.Remove(client.ImageURL);
                    break;
                case Source.Web:
                    _loadingFromWebImages.Remove(client.ImageURL);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("source", source, null);
            }

            LoadImageFor(client, source);
        }

        private void HandleOnImageLoadedFromDisk(ImageData imageData)
        {
            // Cancelled results are still passed on to matching clients as ended, so no client
            // waits forever.
            _loadingFromDiskImages.Remove(imageData.ImageURL);

            if (!_loadingFromDiskCancelled.Contains(imageData.ImageURL))
                _loadedImages.Add(imageData);
            else
                UnloadImage(imageData.ImageContent);

            // Matched clients are gathered first and removed after the loop, because changing a
            // HashSet while enumerating it throws.
            var clientsToRemove = new List<IUIImage>();
            foreach (var client in _clients)
            {
                // Every waiting client with this URL gets the image, including any that asked
                // while the load was already in flight.
                if (client.ImageURL == imageData.ImageURL)
                {
                    if (!_loadingFromDiskCancelled.Contains(imageData.ImageURL))
                    {
                        // The client's previous content is released before it is replaced.
                        UnloadImage(client.ImageContent);
                        client.ImageContent = imageData.ImageContent;
                    }
                    client.InformLoadEnded();
                    clientsToRemove.Add(client);
                }
            }

            foreach (var client in clientsToRemove)
                _clients.Remove(client);
        }

        private void UnloadImage(object imageContent)
        {
            _spriteLoader.Unload(imageContent);
        }

        private ImageData GetLoadedImage(string imageURL)
        {
            return _loadedImages.FirstOrDefault(image => image.ImageURL == imageURL);
        }
    }
}
