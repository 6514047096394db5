/*
 * Loads two image strips from resources once: 16x16 for small and 32x32 for large buttons. It
 * hands out single images by CamviewRibbonButtonImageIndex. Icons are built from the large images
 * on first request and kept in a dictionary, so every later request for the same index returns the
 * same Icon object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Logging;
using qualelia.CaptureCAM.Properties;

namespace qualelia.CaptureCAM
{
    public static class CamviewRibbonButtonImages
    {
        public const int NoImageIndex = -1;

        static CamviewRibbonButtonImages()
        {
            _smallImages = new ImageList();
            _smallImages.ImageSize = new Size(16, 16);
            _smallImages.ColorDepth = ColorDepth.Depth32Bit;
            // AddStrip cuts the strip into pieces as wide as ImageSize, so the order of the images
            // in the resource strip decides which enum value maps to which image.
            _smallImages.Images.AddStrip(qualelia.CaptureCAM.Properties.Resources.viewRibbon_small);

            _largeImages = new ImageList();
            _largeImages.ImageSize = new Size(32, 32);
            _largeImages.ColorDepth = ColorDepth.Depth32Bit;
            _largeImages.Images.AddStrip(qualelia.CaptureCAM.Properties.Resources.viewRibbon_large);
        }

        private static ImageList _smallImages;
        private static ImageList _largeImages;

        public static Image GetSmallImage(CamviewRibbonButtonImageIndex imageIndex)
        {
            int index = (int)imageIndex;
            // An index at or beyond the image count gives null instead of an exception.
            if (_smallImages == null || _smallImages.Images.Count <= index) return null;
            return _smallImages.Images[index];
        }

        public static Image GetLargeImage(CamviewRibbonButtonImageIndex imageIndex)
        {
            int index = (int)imageIndex;
            if (_largeImages == null || _largeImages.Images.Count <= index) return null;
            return _largeImages.Images[index];
        }

        /// <summary>
        /// Created lazily on the first GetIcon call that finds an image; it holds one Icon per
        /// image index.
        /// </summary>
        private static Dictionary<CamviewRibbonButtonImageIndex, Icon> _icons;

        /// <summary>
        /// Returns null, and logs, when no large image exists for the index. Otherwise the icon is
        /// read from the cache or created from the bitmap and added to the cache.
        /// </summary>
        public static Icon GetIcon(CamviewRibbonButtonImageIndex imageIndex)
        {
            Bitmap bmp = GetLargeImage(imageIndex) as Bitmap;
            try
            {
                if (bmp == null) throw new Exception("Image not found");
                Icon icon = null;
                if (_icons != null)
                {
                    if (_icons.TryGetValue(imageIndex, out icon))
                    {
                        return icon;
                    }
                }
                else
                {
                    _icons = new Dictionary<CamviewRibbonButtonImageIndex, Icon>();
                }
                // GetHicon creates a native icon handle from the bitmap. Caching the icon means
                // this runs only once per index.
                icon = Icon.FromHandle(bmp.GetHicon());
                _icons.Add(imageIndex, icon);
                return icon;

            }
            catch (Exception e)
            {
                qualeliaLogger.LogFormat(Level.Exception, "CamviewRibbonButtonImages GetIcon for image {0}: {1}", imageIndex, e.Message);
            }
            return null;
        }

        public static ImageList SmallImages { get { return _smallImages; } }
        public static ImageList LargeImages { get { return _largeImages; } }
    }
}
