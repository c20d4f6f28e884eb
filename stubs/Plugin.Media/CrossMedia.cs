// Stand-in for the Xam.Plugin.Media plug-in: the phone it runs on has no camera, and its gallery
// is whatever the phone stand-in hands in through PickPhoto.
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation : IMedia
    {
        /// <summary>
        /// Set by the phone: asks the user for a picture file, null when cancelled.
        /// </summary>
        public static Func<Task<string>> PickPhoto { get; set; }

        public bool IsCameraAvailable => false;
        public bool IsTakePhotoSupported => false;
        public bool IsPickPhotoSupported => PickPhoto != null;

        public Task<bool> Initialize() => Task.FromResult(true);

        /// <summary>
        /// Always gives null without asking anyone; the real plugin's TakePhotoAsync throws
        /// NotSupportedException when no camera is available, which is how this phone reports
        /// itself.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult<MediaFile>(null);

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var path = await PickPhoto();
            return string.IsNullOrEmpty(path) ? null : new MediaFile(path);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }

    public class MediaFile
    {
        public MediaFile(string path) => Path = path;
        public string Path { get; }
    }

    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public enum CameraDevice { Rear, Front }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public int CompressionQuality { get; set; }
        public int CustomPhotoSize { get; set; }
        public int MaxWidthHeight { get; set; }
        public CameraDevice DefaultCamera { get; set; }
        public bool AllowCropping { get; set; }
    }
}
