/*
 * One grabbed frame: samples by bands, a millisecond timestamp, its pixel format and the raw
 * bytes.
 */
namespace Cameras
{
    public class GrabData
    {
        public int Bands { get; set; }

        public int Samples { get; set; }

        public long Milliseconds { get; set; }

        public EnumPixelFormat PixelFormat { get; set; }

        public byte[] Values { get; set; }
    }
}
