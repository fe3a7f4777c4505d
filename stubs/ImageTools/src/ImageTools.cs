// Stand-in for ImageTools for Silverlight (ExtendedImage, AnimatedImage, the decoders): the image's
// URI is kept; nothing is downloaded or decoded, so no loading event is raised.
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Media;

namespace ImageTools
{
    /// <summary>An image loaded from UriSource; it keeps the URI and has no pixels.</summary>
    public class ExtendedImage
    {
        public Uri UriSource { get; set; }
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }

        public event EventHandler LoadingCompleted;
        public event EventHandler<UnhandledExceptionEventArgs> LoadingFailed;
        public event EventHandler<OpenReadCompletedEventArgs> DownloadCompleted;
    }
}

namespace ImageTools.IO
{
    public interface IImageDecoder { }

    /// <summary>The registered decoders.</summary>
    public static class Decoders
    {
        static readonly List<Type> _decoders = new List<Type>();

        public static void AddDecoder<TDecoder>() where TDecoder : IImageDecoder
        {
            if (!_decoders.Contains(typeof(TDecoder)))
                _decoders.Add(typeof(TDecoder));
        }
    }
}

namespace ImageTools.IO.Bmp { public class BmpDecoder : ImageTools.IO.IImageDecoder { } }
namespace ImageTools.IO.Png { public class PngDecoder : ImageTools.IO.IImageDecoder { } }
namespace ImageTools.IO.Jpeg { public class JpegDecoder : ImageTools.IO.IImageDecoder { } }
namespace ImageTools.IO.Gif { public class GifDecoder : ImageTools.IO.IImageDecoder { } }

namespace ImageTools.Controls
{
    /// <summary>Shows an ExtendedImage (animated GIFs included); the host prints its source's URI.</summary>
    public class AnimatedImage : System.Windows.Controls.Control
    {
        public ExtendedImage Source { get; set; }
        public Stretch Stretch { get; set; } = Stretch.Uniform;
    }
}
