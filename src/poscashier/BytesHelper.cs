/*
 * Converts a Bitmap into printer raster bytes. Each band of 8 or 24 pixel rows becomes a five-byte
 * header followed by one byte per column (8-dot modes) or three bytes per column (24-dot modes),
 * and DotBit sets a bit for each dark pixel. GetBytesFromBitMap writes into a presized array at
 * fixed band offsets. GetBytesByBitMap appends to a list, and in 24-dot modes it also pads a final
 * partial band and ends every band with byte 10. Both read pixels through Bitmap.GetPixel with the
 * same header layout and bit order, and ByteMerger and ConcatBytes each return the first array
 * followed by the second.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace poscashier
{
    /// <summary>
    /// 位图转Byte帮助类
    /// </summary>
    public class BytesHelper
    {
        /// <summary>
        ///  获取 位图数据
        /// </summary>
        /// <param name="bitmap">  位图</param>
        /// <param name="mode">  像素模式：
        ///  * 0 - 8 点单密度
        ///  * 1 - 8 点双密度
        ///  * 32 - 24 点单密度
        ///  * 33 - 24 点双密度</param>
        /// <returns> </returns>
        public static byte[] GetBytesFromBitMap(Bitmap bitmap, int mode)
        {
            // Header bytes 3 and 4 hold the width as low byte then high byte, so a 300-pixel-wide
            // bitmap gives 44 and 1.
            int width = bitmap.Width; int height = bitmap.Height;
            // 图片宽度数据
            byte[] widthBytes = new byte[] { 0x1B, 0x2A, (byte)mode, (byte)(width % 256), (byte)(width / 256) };   //高密度打印只有这一个地方不一样
            // 取颜色灰度值
            Color color;
            // Each band is stored as the five header bytes followed by its column data, so band j
            // starts at j times (data length + 5).
            int lineByte = 5;//每一行多加五个字节
            if (mode == 0 || mode == 1) //8点阵
            {
                // The array is sized as width*height/8 plus five bytes per band: width 384 and
                // height 16 gives 768 + 10 = 778, exactly two bands of 389. When height is not a
                // multiple of 8, only height/8 full bands are written and the surplus bytes stay
                // zero.
                byte[] bytes = new byte[width * height / 8 + lineByte * height / 8];
                for (int j = 0; j < height / 8; j++)
                {
                    bytes[j * (width + lineByte)] = widthBytes[0];
                    bytes[1 + j * (width + lineByte)] = widthBytes[1];
                    bytes[2 + j * (width + lineByte)] = widthBytes[2];
                    bytes[3 + j * (width + lineByte)] = widthBytes[3];
                    bytes[4 + j * (width + lineByte)] = widthBytes[4];

                    for (int k = 0; k < width; k++)
                    {
                        byte v = 0;
                        for (int n = 0; n < 8; n++)
                        {
                            color = bitmap.GetPixel(k, j * 8 + n); //位图灰度化处理  
                            // The top pixel of the 8-row strip lands in bit 7 and the bottom one
                            // in bit 0, so a column that is dark only at the top gives 0x80.
                            v = (byte)((DotBit(color.R, color.G, color.B) << (7 - n)) | v);
                        }
                        bytes[5 + k + j * (width + lineByte)] = v;
                    }
                }
                return bytes;
            }
            else if (mode == 32 || mode == 33) //24点阵
            {
                // Each 24-row band holds three bytes per column plus the header: width 384 and
                // height 48 gives 2304 + 10 = 2314, two bands of 1157. Rows past the last full
                // 24-row band are not written.
                byte[] bytes = new byte[width * height / 8 + lineByte * height / 24];
                for (int j = 0; j < height / 24; j++)
                {
                    bytes[j * (width * 3 + lineByte)] = widthBytes[0];
                    bytes[1 + j * (width * 3 + lineByte)] = widthBytes[1];
                    bytes[2 + j * (width * 3 + lineByte)] = widthBytes[2];
                    bytes[3 + j * (width * 3 + lineByte)] = widthBytes[3];
                    bytes[4 + j * (width * 3 + lineByte)] = widthBytes[4];

                    for (int k = 0; k < width; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            byte v = 0;
                            for (int n = 0; n < 8; n++)
                            {
                                // l picks the 8-row slice within the band: l = 0 covers rows 0-7,
                                // l = 1 rows 8-15 and l = 2 rows 16-23, each packed top-first into
                                // bits 7 to 0.
                                color = bitmap.GetPixel(k, j * 24 + n + l * 8); //位图灰度化处理  
                                v = (byte)((DotBit(color.R, color.G, color.B) << (7 - n)) | v);
                            }
                            // The three slice bytes of column k are stored one after another, top
                            // slice first.
                            bytes[5 + k * 3 + j * (width * 3 + lineByte) + l] = v;
                        }
                    }

                }
                return bytes;
            }
            // Any other mode yields only the single byte 10 instead of image data.
            return new byte[] { 10 };
        }

        /// <summary>
        /// Produces the same band layout as GetBytesFromBitMap but grows a list, so the result
        /// holds only the bytes actually written.
        /// </summary>
        public static byte[] GetBytesByBitMap(Bitmap bitmap, int mode)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            List<byte> bytesList = new List<byte>();
            // 图片宽度数据
            byte[] widthBytes = new byte[] { 0x1B, 0x2A, (byte)mode, (byte)(width % 256), (byte)(width / 256) };
            Color color;
            if (mode == 0 || mode == 1)
            {
                for (int j = 0; j < height / 8; j++)
                {
                    bytesList.AddRange(widthBytes);
                    for (int k = 0; k < width; k++)
                    {
                        byte v = 0;
                        for (int n = 0; n < 8; n++)
                        {
                            color = bitmap.GetPixel(k, j * 8 + n); //位图灰度化处理  
                            v = (byte)((DotBit(color.R, color.G, color.B) << (7 - n)) | v);
                        }
                        bytesList.Add(v);
                    }
                }
                return bytesList.ToArray();
            }
            else if (mode == 32 || mode == 33)
            {
                // One extra band is looped so that rows left after height/24 full bands are still
                // output; with height 50 the third band covers rows 48 and 49. When height is a
                // multiple of 24, all data bytes of that extra band are zero.
                for (int j = 0; j < height / 24 + 1; j++)
                {
                    bytesList.AddRange(widthBytes);

                    for (int k = 0; k < width; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            byte v = 0;
                            for (int n = 0; n < 8; n++)
                            {
                                // Rows below the bitmap are skipped, leaving their bits 0, so the
                                // partial band is padded with blank dots and GetPixel is only
                                // called with rows inside the bitmap.
                                if (j * 24 + n + l * 8 >= height)
                                {
                                    continue;
                                }
                                color = bitmap.GetPixel(k, j * 24 + n + l * 8); //位图灰度化处理  
                                v = (byte)((DotBit(color.R, color.G, color.B) << (7 - n)) | v);
                            }
                            bytesList.Add(v);
                        }
                    }
                    // Byte 10 closes every band in 24-dot modes; the 8-dot branch adds no such
                    // byte.
                    bytesList.Add(10);
                }
                return bytesList.ToArray();
            }
            return new byte[] { 10 };
        }

        /// <summary>
        /// Returns the pixel's dot bit: weighted luminance below 200 prints (1) and lighter is
        /// left blank (0). White (255,255,255) gives 0, and pure red gives 76, so 1.
        /// </summary>
        static byte DotBit(int r, int g, int b)
        {
            return 0.299 * r + 0.587 * g + 0.114 * b < 200 ? (byte)1 : (byte)0;
        }

        /// <summary>
        /// Returns a new array holding oneBytes followed by twoBytes; ConcatBytes gives the same
        /// result through LINQ.
        /// </summary>
        public static byte[] ByteMerger(byte[] oneBytes, byte[] twoBytes)
        {

            List<byte> bytes = new List<byte>();
            bytes.AddRange(oneBytes);
            bytes.AddRange(twoBytes);
            return bytes.ToArray();
        }
        public static byte[] ConcatBytes(byte[] oneBytes, byte[] twoBytes)
        {
            return oneBytes.Concat(twoBytes).ToArray();
        }

    }
}
