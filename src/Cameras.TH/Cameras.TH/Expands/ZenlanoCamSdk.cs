/*
 * Exposes the native CamTH.dll camera library to managed code through P/Invoke declarations, plus
 * two small pointer helpers. Every import uses the Cdecl convention. Settings go in by value,
 * readings come back through ref parameters, and raw buffers pass as IntPtr. The constants
 * describe a fixed image size, device type codes, binning bit flags and per-field ROI masks.
 * Ptr2Device turns a native buffer of fixed-width ANSI text fields into device records and then
 * releases that buffer with Marshal.FreeHGlobal. The class keeps no managed state, so any required
 * call order is enforced only inside the native library.
 */
using System;
using System.Runtime.InteropServices;

namespace Cameras.Zenlano.Expands
{
    /// <summary>
    /// Every member is static, so the class works as a grouping of entry points; creating an
    /// instance gives nothing extra.
    /// </summary>
    public class ZenlanoCamSdk
    {
        private const string dll = "CamTH.dll";
        #region "Define"

        /// <summary>
        /// These are compile-time constants of 1440 x 1152, which is 1,658,880 pixels. Callers
        /// compiled against them copy the numbers into their own assemblies, so changing them means
        /// rebuilding every dependent assembly. They do not follow ReturnMaxWidth or
        /// ReturnMaxHeight, which report sizes at run time.
        /// </summary>
        public const int IMG_WIDTH  = 1440;
        public const int IMG_HEIGHT = 1152;

        //device type
        public const uint THCAMTW640T2	= 65538;
        /// <summary>
        /// Treat this device type code and its neighbours as opaque values to compare for equality;
        /// nothing here gives them an order or a bit meaning.
        /// </summary>
        public const uint THCAMTW64015	= 131081;
        public const uint THCAMKM64015	= 196611;
        public const uint THCAMKM640HS		 = 262145;
        public const uint THCAMSW1300	= 327691;
        public const uint THCAMSW330	= 393227;
        public const uint THCAMAS1450	= 458762;
        public const uint THCAMBJ64015EX = 655361;


        //binning
        public const uint ZENLANO_BINNING_X1	= 0x00000001;
        /// <summary>
        /// Each 2D binning value is a single distinct bit, doubling from 0x1 up to 0x100, so
        /// several can be OR-ed into one uint (1X1 | 2X2 = 0x11) and tested back with AND. The X1,
        /// X2 and X4 names share bit values with 1X1, 1X2 and 1X4, so they cannot be told apart
        /// once stored.
        /// </summary>
        public const uint ZENLANO_BINNING_X2	= 0x00000002;
        public const uint ZENLANO_BINNING_X4	= 0x00000004;
        public const uint ZENLANO_BINNING_1X1	= 0x00000001;
        public const uint ZENLANO_BINNING_1X2	= 0x00000002;
        public const uint ZENLANO_BINNING_1X4	= 0x00000004;
        public const uint ZENLANO_BINNING_2X1	= 0x00000008;
        public const uint ZENLANO_BINNING_2X2	= 0x00000010;
        public const uint ZENLANO_BINNING_2X4	= 0x00000020;
        public const uint ZENLANO_BINNING_4X1	= 0x00000040;
        public const uint ZENLANO_BINNING_4X2	= 0x00000080;
        public const uint ZENLANO_BINNING_4X4	= 0x00000100;

        //Fid Roi Mask
        public const uint ZENLANO_NOR_ROI_MODE	= 0x00000003;
        /// <summary>
        /// The FIDn mask equals 2 &lt;&lt; (2n), which puts FID0 at bit 1 and FID7 at bit 15 (n = 3
        /// gives 2 &lt;&lt; 6 = 0x80), using only odd bits. ZENLANO_NOR_ROI_MODE (0x3) covers bits
        /// 0 and 1, so it overlaps ZENLANO_FID0_ROI_MASK.
        /// </summary>
        public const uint ZENLANO_FID0_ROI_MASK	= 0x00000002;
        public const uint ZENLANO_FID1_ROI_MASK	= 0x00000008;
        public const uint ZENLANO_FID2_ROI_MASK	= 0x00000020;
        public const uint ZENLANO_FID3_ROI_MASK	= 0x00000080;
        public const uint ZENLANO_FID4_ROI_MASK	= 0x00000200;
        public const uint ZENLANO_FID5_ROI_MASK	= 0x00000800;
        public const uint ZENLANO_FID6_ROI_MASK	= 0x00002000;
        public const uint ZENLANO_FID7_ROI_MASK	= 0x00008000;


        /// <summary>
        /// UnmanagedType.LPWStr means a null-terminated UTF-16 string when passed to MarshalAs.
        /// None of the declarations in this class apply it; every string here is read as ANSI
        /// instead.
        /// </summary>
        public const UnmanagedType ut = UnmanagedType.LPWStr;

        #endregion

        #region "Acquisition Functions"
        /// <summary>
        /// With default marshaling a bool return maps to the 4-byte Win32 BOOL, so the native side
        /// must return an int-sized value: zero reads as false and any other value as true.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_DriverInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_DriverInit();



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_DriverUninit", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_DriverUninit();

        /// <summary>
        /// The frame comes back as a bare native address rather than a managed array. To read it,
        /// the caller must copy it out with a length it works out itself from the window size and
        /// bit depth reported by other calls.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_GetFrameData", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ZenlanoCam_GetFrameData();
        #endregion "Acquisition Functions"

        #region "Driver Functions"
        /// <summary>
        /// The buffer is caller-supplied and is passed as a raw pointer. Ptr2Device reads 768 bytes
        /// per record from such a buffer and frees it with FreeHGlobal, so a buffer meant for that
        /// helper must come from Marshal.AllocHGlobal.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_EnumDrivers", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_EnumDrivers(IntPtr ptr);


        /// <summary>
        /// This import returns void, so the caller cannot detect a failed open from this call; the
        /// query functions have to be used afterwards.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_OpenDriver", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ZenlanoCam_OpenDriver(int index);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_CloseDriver", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_CloseDriver();

        /// <summary>
        /// Start, stop and close return native int codes unchanged; their meaning is not
        /// interpreted on the managed side.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_DriverStart", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_DriverStart();

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_DriverStop", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_DriverStop();
        #endregion "Driver Functions"

        #region "Control Functions"

        //Frame Rate
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFpsInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnFpsInf(ref float fps);



        /// <summary>
        /// Nothing here clamps the rate. The ReturnMinFpsInf and ReturnMaxFpsInf queries below give
        /// the bounds a caller can check against before sending.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFps", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendFps(float fps);



        /// <summary>
        /// For all Return* calls, the value arrives through the ref argument, which is marshaled as
        /// a pointer; the bool return is a separate result and is not the value itself.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMinFpsInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMinFpsInf(ref float minFps);


        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMaxFpsInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMaxFpsInf(ref float maxFps);

        //Exposure Time
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnExposureInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnExposureInf(ref float expTimeUs);



        /// <summary>
        /// This takes the same float quantity that ReturnExposureInf writes back. The min and max
        /// queries that follow bound it, and no check is made here.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendExposure", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendExposure(float expTimeUs);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMinExposureInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMinExposureInf(ref float minExpTimeUs);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMaxExposureInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMaxExposureInf(ref float maxExpTimeUs);


        //Trigger Time
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnTrgExposureInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnTrgExposureInf(ref float expTimeUs);



        /// <summary>
        /// This uses a different native entry point from SendExposure. No managed cache links the
        /// two, so setting one leaves the value read back by the other unchanged on this side.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendTrgExposure", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendTrgExposure(float expTimeUs);



        /// <summary>
        /// A ref bool is marshaled as a pointer to a 4-byte BOOL. The native side writes 4 bytes,
        /// which the marshaler converts back to a single managed bool.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnTriggerInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnTriggerInf(ref bool InTrgEnable);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendTrigger", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendTrigger(bool InTrgEnable);


        //Window


        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnWinWidthInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnWinWidthInf(ref UInt32 winWidth);

        /// <summary>
        /// The window width and height are separate calls. Reading both gives no atomic snapshot if
        /// the window changes in between.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnWinHeightInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnWinHeightInf(ref UInt32 winHeight);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnGainInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnGainInf(ref UInt32 gain);



        /// <summary>
        /// The gain is an unsigned 32-bit value, so a negative int cast to it would become a very
        /// large number. Use ReturnMinGainInf and ReturnMaxGainInf for the valid range.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendGain", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendGain(UInt32 gain);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMinGainInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMinGainInf(ref UInt32 minGain);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMaxGainInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMaxGainInf(ref UInt32 maxGain);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnBinningSizeInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnBinningSizeInf(ref UInt32 binningSize);



        /// <summary>
        /// This takes a binning value such as one of the ZENLANO_BINNING constants. No check here
        /// confirms that the value is one of them.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendBinningSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendBinningSize(UInt32 binningSize);



        /// <summary>
        /// The horizontal and vertical binning factors have their own get and set pairs, next to
        /// the combined size call above.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnBinningHSizeInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnBinningHSizeInf(ref UInt32 binningSize);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendBinningHSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendBinningHSize(UInt32 binningSize);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnBinningVSizeInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnBinningVSizeInf(ref UInt32 binningSize);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendBinningVSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendBinningVSize(UInt32 binningSize);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnBinningModeInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnBinningModeInf(ref bool binningSum);



        /// <summary>
        /// This is a plain bool flag marshaled as a 4-byte BOOL; the native library decides what
        /// true selects.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendBinningMode", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendBinningMode(bool binningAvg);

        //Agc

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnAgcInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnAgcInf(ref bool agcEnable);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendAgc", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendAgc(bool agcEnable);



        /// <summary>
        /// The AGC target is an unsigned integer, bounded by ReturnMinAgcTargetInf and
        /// ReturnMaxAgcTargetInf below.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnAgcTargetInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnAgcTargetInf(ref UInt32 agcDn);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendAgcTarget", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendAgcTarget(UInt32 agcDn);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMinAgcTargetInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMinAgcTargetInf(ref UInt32 minDn);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMaxAgcTargetInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMaxAgcTargetInf(ref UInt32 maxDn);



        /// <summary>
        /// This is a different entry point from ReturnMaxExposureInf and uses UInt32 rather than
        /// float. It pairs with SendAgcMaxExp, whose accepted range comes from ReturnMinMaxExpInf
        /// and ReturnMaxMaxExpInf.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMaxExpInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMaxExpInf(ref UInt32 maxExpUs);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendAgcMaxExp", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendAgcMaxExp(UInt32 maxExpUs);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMaxMaxExpInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMaxMaxExpInf(ref UInt32 maxMaxExpUs);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMinMaxExpInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnMinMaxExpInf(ref UInt32 minMaxExpUs);


        //HFlip
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnHFlipInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnHFlipInf(ref bool flipEnable);



        /// <summary>
        /// The horizontal and vertical flips are independent boolean switches, each with its own
        /// read-back call.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendHFlip", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendHFlip(bool flipEnable);

        //VFlip
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnVFlipInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnVFlipInf(ref bool flipEnable);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendVFlip", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendVFlip(bool flipEnable);

        //Temperature
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnTempInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnTempInf(ref float fTemp);

        //SerialNumber
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnCamSN", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnCamSN(ref UInt32 SN);

        /// <summary>
        /// The sensor mode and software version are written into UInt32 out-values; they are
        /// read-only, with no matching Send call.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnCamSensorMode", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnCamSensorMode(ref UInt32 SensorMode);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnCamSWVer", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnCamSWVer(ref UInt32 CamSWVer);

        //R/W
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_Read2KBMemory", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_Read2KBMemory(IntPtr mem);


        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_Write2KBMemory", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_Write2KBMemory(IntPtr mem);

        /// <summary>
        /// The four ref values come back in the order left, top, width, height. SendRoi takes the
        /// same order, so the values read here can be sent straight back.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnRoiInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnRoiInf(ref uint winLeft, ref uint winTop, ref uint winWidth, ref uint winHeight);


        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendRoi", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendRoi(uint winLeft, uint winTop, uint winWidth, uint winHeight);


        /// <summary>
        /// This sets only the horizontal pair (left and width) and leaves the vertical placement to
        /// the per-field calls such as SendVRoi.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendHRoi", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendHRoi(uint winLeft, uint winWidth);

        #region Fid VRoi
        /// <summary>
        /// This overload gets one uint, which can be tested against the FID masks; for example, a
        /// value of 0x0A AND ZENLANO_FID1_ROI_MASK (0x08) is nonzero. It binds to the same native
        /// symbol as the indexed overload further down.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFidRoiInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnFidRoiInf(ref uint FidRoiInf);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFid0VRoiInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnFid0VRoiInf(ref bool Enable, ref uint winTop, ref uint winHeight);

        /// <summary>
        /// The Obsolete attribute makes the compiler warn at each use and names SendVRoi, which
        /// takes the field index as its first argument.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFid0VRoi", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_SendVRoi")]
        public static extern bool ZenlanoCam_SendFid0VRoi(bool Enable, uint winTop, uint winHeight);

        /// <summary>
        /// Per-field reads like this one are marked Obsolete in favour of ReturnFidRoiInf, where
        /// the indexed overload covers any field by number.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFid1VRoiInf", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_ReturnFidRoiInf")]
        public static extern bool ZenlanoCam_ReturnFid1VRoiInf(ref bool Enable, ref uint winTop, ref uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFid1VRoi", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_SendVRoi")]
        public static extern bool ZenlanoCam_SendFid1VRoi(bool Enable, uint winTop, uint winHeight);

        /// <summary>
        /// This attribute has no message, so the warning names no replacement; the other per-field
        /// reads point to ReturnFidRoiInf.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFid2VRoiInf", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete]
        public static extern bool ZenlanoCam_ReturnFid2VRoiInf(ref bool Enable, ref uint winTop, ref uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFid2VRoi", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_SendVRoi")]
        public static extern bool ZenlanoCam_SendFid2VRoi(bool Enable, uint winTop, uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFid3VRoiInf", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_ReturnFidRoiInf")]
        public static extern bool ZenlanoCam_ReturnFid3VRoiInf(ref bool Enable, ref uint winTop, ref uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFid3VRoi", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_SendVRoi")]
        public static extern bool ZenlanoCam_SendFid3VRoi(bool Enable, uint winTop, uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFid4VRoiInf", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_ReturnFidRoiInf")]
        public static extern bool ZenlanoCam_ReturnFid4VRoiInf(ref bool Enable, ref uint winTop, ref uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFid4VRoi", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_SendVRoi")]
        public static extern bool ZenlanoCam_SendFid4VRoi(bool Enable, uint winTop, uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFid5VRoiInf", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_ReturnFidRoiInf")]
        public static extern bool ZenlanoCam_ReturnFid5VRoiInf(ref bool Enable, ref uint winTop, ref uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFid5VRoi", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_SendVRoi")]
        public static extern bool ZenlanoCam_SendFid5VRoi(bool Enable, uint winTop, uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFid6VRoiInf", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_ReturnFidRoiInf")]
        public static extern bool ZenlanoCam_ReturnFid6VRoiInf(ref bool Enable, ref uint winTop, ref uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFid6VRoi", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_SendVRoi")]
        public static extern bool ZenlanoCam_SendFid6VRoi(bool Enable, uint winTop, uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFid7VRoiInf", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_ReturnFidRoiInf")]
        public static extern bool ZenlanoCam_ReturnFid7VRoiInf(ref bool Enable, ref uint winTop, ref uint winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendFid7VRoi", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("ZenlanoCam_SendVRoi")]
        public static extern bool ZenlanoCam_SendFid7VRoi(bool Enable, uint winTop, uint winHeight);

        #endregion
        //USBType
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnUSBType", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnUSBType();



        /// <summary>
        /// The marshaler builds a native thunk for the delegate but does not keep the delegate
        /// alive. The caller must hold a managed reference for as long as the native library may
        /// call it; if the delegate is garbage-collected, a later disconnect callback crashes the
        /// process.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_RegisterDisconnectCallback", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_RegisterDisconnectCallback(USBDisconnectCallback callback);

        /// <summary>
        /// The Cdecl attribute here has to match the convention the native library uses when it
        /// invokes the callback; a mismatch would unbalance the stack on each call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void USBDisconnectCallback();


        #endregion
        #region "Trigger"
        /// <summary>
        /// The list and depth queries return plain ints with no ref output, so they report their
        /// result directly in the return value.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnRioList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnRioList();



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnBitList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnBitList();



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnBitDepth", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnBitDepth();



        /// <summary>
        /// Bit takes an unsigned value, while ReturnBitDepth returns an int.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendBit", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendBit(uint Bit);



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnBinningList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnBinningList();



        /// <summary>
        /// These give the sensor limits at run time and may differ from the fixed IMG_WIDTH and
        /// IMG_HEIGHT constants.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMaxWidth", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnMaxWidth();



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnMaxHeight", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnMaxHeight();



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnTriggerPolarity", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnTriggerPolarity();




        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnTriggerPolarityList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnTriggerPolarityList();



        /// <summary>
        /// The whole address travels as one 32-bit number, and this declaration does not fix its
        /// byte order.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendIPAddrs", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_SendIPAddrs(uint IPAddrs);



        /// <summary>
        /// This returns an int, while SendIPAddrs takes a uint. An address with the highest bit set
        /// comes back negative, and casting it to uint restores the same bit pattern.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnIPAddrs", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZenlanoCam_ReturnIPAddrs();



        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SetCommandExeCheck", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SetCommandExeCheck(bool enable);



        /// <summary>
        /// The polarity is sent as UInt32 but read back as int from ReturnTriggerPolarity.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendTriggerPolarity", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendTriggerPolarity(UInt32 Polarity);



        /// <summary>
        /// This overload and the single-argument one share the native symbol
        /// ZenlanoCam_ReturnFidRoiInf. The managed signature chosen by C# overload resolution
        /// decides which arguments are pushed.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnFidRoiInf", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnFidRoiInf(uint index, ref bool Enable, ref UInt32 winTop, ref UInt32 winHeight);



        /// <summary>
        /// This takes the field index first, then the enable flag and the vertical top and height.
        /// It replaces the eight obsolete per-field Send calls.
        /// </summary>
        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_SendVRoi", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_SendVRoi(uint Index, bool Enable, UInt32 winTop, UInt32 winHeight);

        [DllImport("CamTH.dll", EntryPoint = "ZenlanoCam_ReturnCameraInitStatus", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ZenlanoCam_ReturnCameraInitStatus(ref bool enable);

        #endregion

        /// <summary>
        /// The sum is done in 64 bits so it does not overflow as an address; for example, 0x1000
        /// plus 256 gives 0x1100. On a 32-bit process, new IntPtr(long) throws OverflowException if
        /// the result does not fit.
        /// </summary>
        public static IntPtr IncIntPtr(IntPtr p, int offset)
        {
            return new IntPtr(p.ToInt64() + offset);
        }

        // Driver name , Driver id, Driver type
        // Every one 256
        public static ZenlanoCam_Device[] Ptr2Device(IntPtr p, uint cnt)
        {
            // The start address is kept because p moves forward; it is the value that must go to
            // FreeHGlobal. Each record takes three 256-byte fields, so cnt = 2 reads offsets 0
            // through 1280 and needs a buffer of at least 1536 bytes.
            IntPtr start = p;
            ZenlanoCam_Device[] devices = new ZenlanoCam_Device[cnt];
            // With cnt = 0 the loop is skipped and an empty array is returned, but the buffer is
            // still freed below.
            if (cnt > 0)
            {
                for (uint x = 0; x < cnt; x++)
                {
                    // PtrToStringAnsi stops at the first null byte, so each field must end with a
                    // null within its 256 bytes. The pointer then moves forward by the full field
                    // width whatever the string's length.
                    devices[x].driverName = Marshal.PtrToStringAnsi(p);
                    p = IncIntPtr(p,256);
                    devices[x].driverId = Marshal.PtrToStringAnsi(p);
                    p = IncIntPtr(p, 256);
                    devices[x].driverType = Marshal.PtrToStringAnsi(p);
                    p = IncIntPtr(p, 256);
                }
            }
            // The buffer is released here, so the pointer the caller passed in is no longer valid
            // once this method returns. It must not be freed again or reused.
            Marshal.FreeHGlobal(start);
            return devices;
        }
    }
}
