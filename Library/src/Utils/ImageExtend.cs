/*
 * Resizing helpers for System.Drawing images. Every path ends in MyImageZoom, which draws the
 * whole source into a new bitmap of the target size with high-quality bicubic interpolation. The
 * height and width variants derive the other side from the source aspect ratio, and
 * MyImageZoomAdjust fits the image inside a box without enlarging it. The Save variants write the
 * result to a file and dispose it, while the other methods return a bitmap that the caller must
 * dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace Library.Utils
{
    /// <summary>
    /// 图片拓展
    /// </summary>
    public static class ImageExtend
    {
        /// <summary>
        /// 缩放图片到指定大小，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// 如果宽高比例与原图不同会导致失真
        /// </summary>
        /// <param name="source">原始图片</param>
        /// <param name="size">目标大小</param>
        /// <returns>缩放后图片</returns>
        public static Bitmap MyImageZoom(this Image source, Size size)
        {
            // Declared outside the try, so a failure during drawing can dispose the partly built
            // bitmap before rethrowing.
            Bitmap ret = null;
            try
            {
                // A width or height of zero or less throws ArgumentException here, and the catch
                // then rethrows it with ret still null.
                ret = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(ret))
                {
                    //设置高质量插值法
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // Maps the whole source rectangle in pixels onto the whole target, so a
                    // different aspect ratio stretches the image.
                    g.DrawImage(source, new Rectangle(0, 0, size.Width, size.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel);
                    // Returning inside the using block disposes the Graphics but not the bitmap,
                    // whose ownership passes to the caller.
                    return ret;
                }
            }
            catch (Exception)
            {
                if (ret != null)
                {
                    ret.Dispose();
                }
                throw;
            }
        }

        /// <summary>
        /// 缩放图片到指定大小，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// 如果宽高比例与原图不同会导致失真
        /// 缩放后保存到文件对应位置
        /// </summary>
        /// <param name="source">缩放</param>
        /// <param name="size">目标的大小</param>
        /// <param name="saveFile">保存的文件路径</param>
        public static void MyImageZoomSave(this Image source, Size size, string saveFile)
        {
            // source.RawFormat keeps the format the source was loaded in; for example, a JPEG
            // source is saved as JPEG whatever the file extension.
            MyImageZoomSave(source, size, saveFile, source.RawFormat);
        }

        /// <summary>
        /// 缩放图片到指定大小，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// 如果宽高比例与原图不同会导致失真
        /// 缩放后保存到文件对应位置
        /// </summary>
        /// <param name="source">缩放</param>
        /// <param name="size">目标的大小</param>
        /// <param name="saveFile">保存的文件路径</param>
        /// <param name="imageFormat">图片的文件格式</param>
        public static void MyImageZoomSave(this Image source, Size size, string saveFile, ImageFormat imageFormat)
        {
            using (Image ret = MyImageZoom(source, size))
            {
                // The scaled copy is disposed after saving, while source stays with the caller.
                ret.Save(saveFile, imageFormat);
            }
        }

        /// <summary>
        /// 缩放图片到指定大小，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// </summary>
        /// <param name="height">高度</param>
        public static Image MyImageZoomHeight(this Image source, int height)
        {
            Size size = default(Size);
            size.Height = height;
            // Multiplies before dividing to keep integer precision, then truncates: a 640×480
            // source at height 100 gives width 133.
            size.Width = source.Width * height / source.Height;//保持高度宽度比例
            return MyImageZoom(source, size);
        }

        /// <summary>
        /// 缩放图片到指定大小，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// </summary>
        /// <param name="height">高度</param>
        public static void MyImageZoomHeightSave(this Image source, int height, string saveFile)
        {
            MyImageZoomHeightSave(source, height, saveFile, source.RawFormat);
        }

        /// <summary>
        /// 缩放图片到指定大小，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// </summary>
        public static void MyImageZoomHeightSave(this Image source, int height, string saveFile, ImageFormat imageFormat)
        {
            using (Image ret = MyImageZoomHeight(source, height))
            {
                ret.Save(saveFile, imageFormat);
            }
        }

        /// <summary>
        /// 缩放图片到指定宽度，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// </summary>
        /// <param name="width">宽度</param>
        public static Image MyImageZoomWidth(this Image source, int width)
        {
            Size size = default(Size);
            // A 640×480 source at width 100 gives height 75; a very wide source at a small width
            // can truncate to 0, which makes MyImageZoom throw.
            size.Height = source.Height * width / source.Width;//保持高度宽度比例
            size.Width = width;
            return MyImageZoom(source, size);
        }

        /// <summary>
        ///  缩放图片到指定宽度，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// </summary>
        /// <param name="width">图片宽度</param>
        /// <param name="saveFile">保存到的文件名</param>
        public static void MyImageZoomWidthSave(this Image source, int width, string saveFile)
        {
            MyImageZoomWidthSave(source, width, saveFile, source.RawFormat);
        }

        /// <summary>
        ///  缩放图片到指定宽度，如果大小太小则会缩放失败，0*0是会缩放失败的，必须得>0
        /// </summary>
        /// <param name="width">图片宽度</param>
        /// <param name="saveFile">保存到的文件名</param>
        /// <param name="imageFormat">图片保存格式</param>
        public static void MyImageZoomWidthSave(this Image source, int width, string saveFile, ImageFormat imageFormat)
        {
            using (Image ret = MyImageZoomWidth(source, width))
            {
                ret.Save(saveFile, imageFormat);
            }
        }

        /// <summary>
        /// 缩放图片到指定大小,不会失真，图片最大不会超过<paramref name="size"/>的大小
        /// </summary> 
        /// <param name="source">原始图片</param>
        /// <param name="size">客户端窗口大小</param>
        /// <returns></returns>
        public static Bitmap MyImageZoomAdjust(this Image source, Size size)
        {
            int sourceWidth = source.Width;
            int sourceHeight = source.Height;
            int flashFrameWidth = size.Width;
            int flashFrameHeight = size.Height;
            // A source already inside the box keeps its own size, so images are never enlarged.
            if ((sourceWidth <= flashFrameWidth) && (sourceHeight <= flashFrameHeight))
            {
                size.Width = sourceWidth;
                size.Height = sourceHeight;
            }
            else
            {
                // A scale factor above 1 means the source exceeds the box on that axis, and the
                // larger factor marks the axis that limits the result.
                float xscale = (float)sourceWidth / flashFrameWidth;
                float yscale = (float)sourceHeight / flashFrameHeight;
                if (xscale > yscale)
                {
                    size.Width = flashFrameWidth;
                    // Here xscale is the larger factor and therefore above 1, so the height is
                    // divided by it: 1000×500 into a 400×400 box gives xscale 2.5 and yscale 1.25,
                    // so the result is 400×200.
                    size.Height = (int)((xscale >= 1) ? Math.Round(sourceHeight / xscale) : Math.Round(sourceHeight * xscale));
                }
                else if (xscale < yscale)
                {
                    size.Height = flashFrameHeight;
                    // A 300×900 source in a 400×400 box gives xscale 0.75 and yscale 2.25, so the
                    // height is 400 and the width is Math.Round(300 / 2.25) = 133.
                    size.Width = (int)((yscale >= 1) ? Math.Round(sourceWidth / yscale) : Math.Round(sourceWidth * yscale));
                }
                else
                {
                    // Equal factors mean the aspect ratio already matches the box, so the box size
                    // is used directly; for example, 800×600 into 400×300.
                    size.Width = flashFrameWidth;
                    size.Height = flashFrameHeight;
                }
            }
            return MyImageZoom(source, size);
        }
    }
}
