/*
 * Store images by URL: a web load downloads the image file (http or file URL; a relative URL names a
 * file beside the program, as the shipped backend data's placeholders do) into a cache folder,
 * a disk load reads it from there into a sprite. Loads are waited for on the frame loop, so the
 * promises settle there.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DRATEREX.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRATEREX.IAP.Overlay.Unity
{
    /// <summary>
    /// Images are cached under a name derived from their URL: LoadSpriteFromWeb fills the cache,
    /// IsCached checks for it, LoadSpriteFromDisk reads it, and Unload frees a sprite made here.
    /// </summary>
    public class SpriteLoader : ISpriteLoader
    {
        private static readonly HttpClient Http = new HttpClient();

        private static string CacheFolder => Path.Combine(Application.persistentDataPath, "DPIAP", "Images");

        public bool IsCached(string imageURL)
        {
            return File.Exists(GetCachePath(imageURL));
        }

        public IPromise<ImageData> LoadSpriteFromDisk(string imageURL)
        {
            var promise = new Promise<ImageData>();
            // A read failure, such as a missing cache file, reaches WaitFor as a faulted task and
            // rejects the promise.
            new DPBaseTask(WaitFor(Read(GetCachePath(imageURL)),
                bytes => promise.Resolve(new ImageData(CreateSprite(bytes), imageURL)), promise), true);
            return promise;
        }

        public IPromise LoadSpriteFromWeb(string imageURL)
        {
            var promise = new Promise();
            // The trailing "/" makes dataPath a folder, so a relative "img/a.png" resolves to a
            // file inside it instead of replacing its last segment; an absolute http URL ignores
            // the base.
            var uri = new Uri(new Uri(Application.dataPath + "/"), imageURL);
            var download = uri.IsFile ? Read(uri.LocalPath) : Http.GetByteArrayAsync(uri);
            new DPBaseTask(WaitFor(download, bytes =>
                {
                    // The folder is created before the first write; CreateDirectory does nothing
                    // when it already exists.
                    Directory.CreateDirectory(CacheFolder);
                    File.WriteAllBytes(GetCachePath(imageURL), bytes);
                    promise.Resolve();
                }, promise), true);
            return promise;
        }

        public void Unload(object imageContent)
        {
            var sprite = imageContent as Sprite;
            if (sprite == null)
                return;
            // CreateSprite makes a new texture for each sprite, so the texture is destroyed along
            // with it.
            Object.Destroy(sprite.texture);
            Object.Destroy(sprite);
        }

        private static string GetCachePath(string imageURL)
        {
            // The MD5 of the URL as 32 hex characters: the same URL always maps to the same file,
            // and the URL's own characters never appear in the path.
            return Path.Combine(CacheFolder, Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(imageURL))));
        }

        private static Task<byte[]> Read(string path)
        {
            var read = new Task<byte[]>(() => File.ReadAllBytes(path));
            // RunSynchronously reads the file before returning; an exception from ReadAllBytes
            // leaves the task faulted instead of being thrown here.
            read.RunSynchronously();
            return read;
        }

        private static Sprite CreateSprite(byte[] bytes)
        {
            // The 2x2 size is only a start; LoadImage resizes the texture to the image, and the
            // sprite covers it whole with a centred pivot.
            var texture = new Texture2D(2, 2);
            texture.LoadImage(bytes);
            return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// Polls once a frame until the task ends; GetBaseException unwraps the AggregateException
        /// to the underlying error.
        /// </summary>
        private static IEnumerator WaitFor(Task<byte[]> load, Action<byte[]> onLoaded, IRejectable promise)
        {
            while (!load.IsCompleted)
                yield return null;

            if (load.IsFaulted)
                promise.Reject(load.Exception.GetBaseException());
            else
                onLoaded(load.Result);
        }
    }
}
