// Stand-in for FFImageLoading 2.x (FFImageLoading, .Work, .Views, .Transformations): loads an image URL over HTTP, decodes it to a framework Bitmap and sets it on the view, with a cache kept for the time the caller asks.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Util;
using FFImageLoading.Views;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        static readonly ImageService instance = new ImageService();
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Dictionary<string, KeyValuePair<byte[], DateTime>> cache = new Dictionary<string, KeyValuePair<byte[], DateTime>>();

        ImageService()
        {
            // A new phone (data folder) has an empty cache.
            Stubs.DeviceStorage.Reset += () => { lock (cache) cache.Clear(); };
        }

        public static ImageService Instance
        {
            get { return instance; }
        }

        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null)
        {
            return new TaskParameter(this, url, cacheDuration ?? TimeSpan.FromDays(30));
        }

        // The bytes of the image: from the cache while they are fresh, else over HTTP.
        internal async Task<byte[]> Fetch(string url, TimeSpan cacheDuration)
        {
            if (string.IsNullOrWhiteSpace(url))
                throw new ArgumentException("The image URL is empty.");
            lock (cache)
            {
                KeyValuePair<byte[], DateTime> kept;
                if (cache.TryGetValue(url, out kept) && kept.Value > DateTime.UtcNow)
                    return kept.Key;
            }
            using (HttpResponseMessage response = await http.GetAsync(url).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException("Image " + url + ": HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase);
                byte[] bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                lock (cache)
                    cache[url] = new KeyValuePair<byte[], DateTime>(bytes, DateTime.UtcNow + cacheDuration);
                return bytes;
            }
        }
    }
}

namespace FFImageLoading.Work
{
    // One load: where from, what to call on success or error, and the view to set (Into) or the task that ends when it is set (IntoAsync).
    public class TaskParameter : IDisposable
    {
        readonly ImageService service;
        readonly string url;
        readonly TimeSpan cacheDuration;
        Action success;
        Action<Exception> error;

        internal TaskParameter(ImageService service, string url, TimeSpan cacheDuration)
        {
            this.service = service;
            this.url = url;
            this.cacheDuration = cacheDuration;
        }

        // Animations end at once: the image just shows.
        public TaskParameter FadeAnimation(bool enabled)
        {
            return this;
        }

        public TaskParameter Success(Action action)
        {
            success = action;
            return this;
        }

        public TaskParameter Error(Action<Exception> action)
        {
            error = action;
            return this;
        }

        public void Into(ImageViewAsync imageView)
        {
            Load(imageView, null);
        }

        public Task IntoAsync(ImageViewAsync imageView)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Load(imageView, done);
            return done.Task;
        }

        // Fetches and decodes on a pool thread, then sets the bitmap and calls back on the UI thread.
        void Load(ImageViewAsync imageView, TaskCompletionSource<bool> done)
        {
            Task.Run(async () =>
            {
                Bitmap bitmap = null;
                Exception failure = null;
                try
                {
                    byte[] bytes = await service.Fetch(url, cacheDuration).ConfigureAwait(false);
                    bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                    if (bitmap == null)
                        failure = new InvalidOperationException("Image " + url + " could not be decoded.");
                }
                catch (Exception e)
                {
                    failure = e;
                }
                imageView.Post(() =>
                {
                    try
                    {
                        if (failure == null)
                        {
                            imageView.SetImageBitmap(bitmap);
                            success?.Invoke();
                        }
                        else if (error != null)
                        {
                            error(failure);
                        }
                        else if (done == null)
                        {
                            Console.Error.WriteLine("FFImageLoading: " + failure.Message);
                        }
                    }
                    finally
                    {
                        if (done != null)
                        {
                            if (failure == null)
                                done.TrySetResult(true);
                            else
                                done.TrySetException(failure);
                        }
                    }
                });
            });
        }

        public void Dispose()
        {
        }
    }
}

namespace FFImageLoading.Views
{
    [Android.Runtime.Register("ffimageloading/views/ImageViewAsync")]
    public class ImageViewAsync : Android.Widget.ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }

        public ImageViewAsync(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace FFImageLoading.Transformations
{
    internal static class NamespaceAnchor
    {
    }
}
