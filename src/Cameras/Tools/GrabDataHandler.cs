/*
 * Copies chosen band rows of a frame's buffer into a new array and sets the band count to the
 * number of rows kept.
 */
using System;

namespace Cameras.Tools
{
    public static class GrabDataHandler
    {
        /// <summary>
        /// 只保留指定谱段的行（按给定顺序）
        /// </summary>
        public static void SKIPBank(GrabData data, int[] indexs)
        {
            // Each band row is Samples 16-bit values, e.g. Samples 4 gives 8 bytes per row.
            int rowBytes = data.Samples * 2;
            byte[] values = new byte[indexs.Length * rowBytes];
            for (int i = 0; i < indexs.Length; i++)
                Buffer.BlockCopy(data.Values, indexs[i] * rowBytes, values, i * rowBytes, rowBytes);
            data.Values = values;
            data.Bands = indexs.Length;
        }
    }
}
