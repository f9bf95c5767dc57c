/*
 * Holds the spectral calibration and scales its band range to a binning factor by integer
 * division.
 */
namespace Cameras
{
    /// <summary>
    /// 光谱标定：谱段范围（1x1 binning 下的起始行与行数）与每个谱段的波长
    /// </summary>
    public class FigSpecInf
    {
        public int BandStart { get; set; }

        public int BandNumber { get; set; }

        public double[] Wavelengths { get; set; }

        public int FixedCount { get; set; }

        public double[] FixedWavelengths { get; set; }

        /// <summary>
        /// binning is a factor: a BandStart of 100 gives 25 at factor 4 and 33 at factor 3, and a
        /// factor of 0 throws.
        /// </summary>
        public int GetBandStart(int binning)
        {
            return BandStart / binning;
        }

        public int GetBandNumber(int binning)
        {
            return BandNumber / binning;
        }
    }
}
