/*
 * Wraps the static ZenlanoCamSdk calls as bool-returning methods with out parameters, translating
 * SDK codes, flags and bitmasks into the program's enums. Sample and band binning factors are
 * cached in fields that every ROI method shares: reads divide the SDK's sensor-unit values by them
 * and writes multiply. Those caches change only through the binning getters and successful binning
 * setters, so the binnings should be read after a device is opened before ROI values are trusted.
 * The optional FigSpecInf passed to the constructor can override the height limits that
 * GetHeightMax reports.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Cameras.Zenlano.Expands;

public class ZenlanoCameraCmdExtern
{
	/// <summary>
	/// May be null; the null-conditional checks in GetHeightMax then fall through to the SDK's
	/// maximum height.
	/// </summary>
	private FigSpecInf Inf;

	/// <summary>
	/// Starts at 1 so ROI reads and writes pass values through unchanged until a binning is read or
	/// set.
	/// </summary>
	private int SampleBinning = 1;

	/// <summary>
	/// Also selects which band start and count GetHeightMax asks Inf for.
	/// </summary>
	private int BandBinning = 1;

	public ZenlanoCameraCmdExtern(FigSpecInf inf)
	{
		Inf = inf;
	}

	public bool Init()
	{
		// The && short-circuits, so DriverInit is not attempted when enabling the command check
		// returns false.
		return ZenlanoCamSdk.ZenlanoCam_SetCommandExeCheck(enable: true) && ZenlanoCamSdk.ZenlanoCam_DriverInit();
	}

	public bool UnInit()
	{
		try
		{
			// A native exception is reported as false, the same as a failed uninit.
			return ZenlanoCamSdk.ZenlanoCam_DriverUninit();
		}
		catch
		{
			return false;
		}
	}

	public ZenlanoCam_Device[] EnumDevices()
	{
		// A 131072-byte unmanaged buffer is filled by ZenlanoCam_EnumDrivers; the count it returns
		// is cast to uint and handed with the same pointer to Ptr2Device, because argument
		// evaluation runs the enumeration first.
		IntPtr ptr = Marshal.AllocHGlobal(1310720 / 10);
		return ZenlanoCamSdk.Ptr2Device(ptr, (uint)ZenlanoCamSdk.ZenlanoCam_EnumDrivers(ptr));
	}

	public bool OpenDevice(int index)
	{
		try
		{
			// The SDK's return value is ignored: the result is true unless the call throws, and it
			// comes only after a 200 ms block.
			ZenlanoCamSdk.ZenlanoCam_OpenDriver(index);
			Thread.Sleep(200);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	public bool CloseDevice()
	{
		try
		{
			// The SDK signals success with status 0; exceptions become false.
			return ZenlanoCamSdk.ZenlanoCam_CloseDriver() == 0;
		}
		catch
		{
			return false;
		}
	}

	public bool StartDevice()
	{
		return ZenlanoCamSdk.ZenlanoCam_DriverStart() == 0;
	}

	public bool StopDevice()
	{
		return ZenlanoCamSdk.ZenlanoCam_DriverStop() == 0;
	}

	public EnumConnectionMethod GetUSB3()
	{
		// The type is formatted as hex before matching, so 3 gives "3" and USB_HS, while 16 gives
		// "10" and falls to the USB_NORMAL default, as does any unlisted code.
		return ZenlanoCamSdk.ZenlanoCam_ReturnUSBType().ToString("X") switch
		{
			"2" => EnumConnectionMethod.ConnectionMethod_USB_NORMAL, 
			"3" => EnumConnectionMethod.ConnectionMethod_USB_HS, 
			"1" => EnumConnectionMethod.ConnectionMethod_GE, 
			_ => EnumConnectionMethod.ConnectionMethod_USB_NORMAL, 
		};
	}

	public IntPtr GetImageData()
	{
		return ZenlanoCamSdk.ZenlanoCam_GetFrameData();
	}

	public bool GetWidth(out int width)
	{
		// Width and height come from the current ROI, so they are in binned units.
		return GetHRoi(out var _, out width);
	}

	public bool GetHeight(out int height)
	{
		return GetVRoi(out var _, out height);
	}

	public bool GetWidthMax(out int x, out int widthMax, out int widthMin, out int widthInc)
	{
		x = 0;
		widthMin = 4;
		// Only the maximum comes from the SDK; the origin, the minimum of 4 and the step of 2 are
		// fixed.
		widthMax = ZenlanoCamSdk.ZenlanoCam_ReturnMaxWidth();
		widthInc = 2;
		return true;
	}

	public bool GetHeightMax(out int y, out int heightMax, out int heightMin, out int heightInc)
	{
		y = 0;
		heightMin = 4;
		heightInc = 2;
		// Chosen in order: a positive FixedCount (with y left at 0), then Inf's band range when
		// band count at binning 1 is positive, and otherwise the sensor maximum.
		if (Inf?.FixedCount > 0)
		{
			heightMax = Inf.FixedCount;
		}
		else if (Inf?.GetBandNumber(1) > 0)
		{
			// Start and count are requested at the cached band binning, not at the binning of 1
			// used in the test above.
			y = Inf.GetBandStart(BandBinning);
			heightMax = Inf.GetBandNumber(BandBinning);
		}
		else
		{
			heightMax = ZenlanoCamSdk.ZenlanoCam_ReturnMaxHeight();
		}
		return true;
	}

	public bool GetFps(out float fps)
	{
		fps = 0f;
		return ZenlanoCamSdk.ZenlanoCam_ReturnFpsInf(ref fps);
	}

	public bool SetFps(float fps)
	{
		return ZenlanoCamSdk.ZenlanoCam_SendFps(fps);
	}

	public bool GetFpsRange(out float max, out float min)
	{
		float exposureuSec = 0f;
		// The current exposure in microseconds bounds the frame rate: 2000 µs gives 1000000 / 2000
		// = 500 fps. An exposure of 0 gives positive infinity, which leaves the SDK maximum in
		// place.
		ZenlanoCamSdk.ZenlanoCam_ReturnExposureInf(ref exposureuSec);
		float maxExposureFps = 1000000f / exposureuSec;
		min = 0f;
		max = 0f;
		bool success = ZenlanoCamSdk.ZenlanoCam_ReturnMinFpsInf(ref min);
		if (!success)
		{
			return false;
		}
		success = ZenlanoCamSdk.ZenlanoCam_ReturnMaxFpsInf(ref max);
		// The clamp runs before the success check, so on failure max may already hold the clamped
		// value.
		max = Math.Min(maxExposureFps, max);
		if (!success)
		{
			return false;
		}
		return true;
	}

	public bool GetCamSN(out string sn)
	{
		uint SN = 0u;
		bool flag = ZenlanoCamSdk.ZenlanoCam_ReturnCamSN(ref SN);
		// Hex with leading zeros removed: 0x00A1 becomes "A1", and a serial of 0 becomes an empty
		// string.
		sn = SN.ToString("X").TrimStart('0');
		return flag;
	}

	public bool GetExposureTime(out float exposureTime)
	{
		exposureTime = 0f;
		return ZenlanoCamSdk.ZenlanoCam_ReturnExposureInf(ref exposureTime);
	}

	public bool SetExposureTime(float exposureTime)
	{
		float fps = 0f;
		bool success = ZenlanoCamSdk.ZenlanoCam_ReturnFpsInf(ref fps);
		// A frame cannot be shorter than the exposure: 20000 µs allows 50 fps, so a current rate
		// of 100 fps is lowered to 50 before the exposure is sent.
		float nExposureFps = 1000000f / exposureTime;
		if (nExposureFps < fps)
		{
			success = success && ZenlanoCamSdk.ZenlanoCam_SendFps(nExposureFps);
		}
		// The result reflects only the exposure write, not the fps read or any fps change.
		return ZenlanoCamSdk.ZenlanoCam_SendExposure(exposureTime);
	}

	public bool GetExposureTimeRange(out float max, out float min)
	{
		// The maximum is a fixed constant; only the minimum is read from the SDK.
		max = 9999999f;
		min = 0f;
		return ZenlanoCamSdk.ZenlanoCam_ReturnMinExposureInf(ref min);
	}

	public bool GetPixelFormats(out List<EnumPixelFormat> pixelFormats)
	{
		pixelFormats = new List<EnumPixelFormat>();
		// The SDK reports one bit depth, so the list holds at most one entry; an unlisted depth
		// returns false with an empty list.
		switch (ZenlanoCamSdk.ZenlanoCam_ReturnBitList())
		{
		case 8:
			pixelFormats.Add(EnumPixelFormat.Depth8);
			break;
		case 12:
			pixelFormats.Add(EnumPixelFormat.Depth12);
			break;
		case 14:
			pixelFormats.Add(EnumPixelFormat.Depth14);
			break;
		case 16:
			pixelFormats.Add(EnumPixelFormat.Depth16);
			break;
		default:
			return false;
		}
		return true;
	}

	public bool GetPixelFormat(out EnumPixelFormat pixelFormat)
	{
		// Same depth mapping as GetPixelFormats, but an unlisted depth throws
		// NotSupportedException instead of returning false.
		switch (ZenlanoCamSdk.ZenlanoCam_ReturnBitList())
		{
		case 8:
			pixelFormat = EnumPixelFormat.Depth8;
			break;
		case 12:
			pixelFormat = EnumPixelFormat.Depth12;
			break;
		case 14:
			pixelFormat = EnumPixelFormat.Depth14;
			break;
		case 16:
			pixelFormat = EnumPixelFormat.Depth16;
			break;
		default:
			throw new NotSupportedException("未识别的PixelFormat");
		}
		return true;
	}

	public bool GetGain(out int gain)
	{
		gain = 0;
		uint nGain = 0u;
		bool flag = ZenlanoCamSdk.ZenlanoCam_ReturnGainInf(ref nGain);
		if (!flag)
		{
			return false;
		}
		// The uint gain is cast to int only after a successful read; on failure the out value
		// stays 0.
		gain = (int)nGain;
		return true;
	}

	public bool SetGain(int gain)
	{
		// A negative gain wraps when cast to uint, so -1 is sent as 4294967295.
		return ZenlanoCamSdk.ZenlanoCam_SendGain((uint)gain);
	}

	public bool GetGainRange(out int max, out int min)
	{
		max = 0;
		min = 0;
		uint MaxValue = 0u;
		uint MinValue = 0u;
		bool success = ZenlanoCamSdk.ZenlanoCam_ReturnMaxGainInf(ref MaxValue);
		if (!success)
		{
			return false;
		}
		success = ZenlanoCamSdk.ZenlanoCam_ReturnMinGainInf(ref MinValue);
		if (!success)
		{
			return false;
		}
		max = (int)MaxValue;
		min = (int)MinValue;
		return true;
	}

	public bool GetRoi(out int left, out int top, out int width, out int height)
	{
		uint Left = 0u;
		uint Top = 0u;
		uint Width = 0u;
		uint Height = 0u;
		bool success = ZenlanoCamSdk.ZenlanoCam_ReturnRoiInf(ref Left, ref Top, ref Width, ref Height);
		// The SDK works in sensor units; with SampleBinning 2, an SDK width of 1024 is reported as
		// 512.
		left = (int)Left / SampleBinning;
		top = (int)Top / BandBinning;
		width = (int)Width / SampleBinning;
		height = (int)Height / BandBinning;
		return success;
	}

	public bool SetRoi(int left, int top, int width, int height)
	{
		// This is the inverse of GetRoi: a width of 512 at binning 2 is sent as 1024.
		uint Left = (uint)(left * SampleBinning);
		uint Top = (uint)(top * BandBinning);
		uint Width = (uint)(width * SampleBinning);
		uint Height = (uint)(height * BandBinning);
		return ZenlanoCamSdk.ZenlanoCam_SendRoi(Left, Top, Width, Height);
	}

	public bool GetVRoi(out int top, out int height)
	{
		uint Left = 0u;
		uint Top = 0u;
		uint Width = 0u;
		uint Height = 0u;
		bool result = ZenlanoCamSdk.ZenlanoCam_ReturnRoiInf(ref Left, ref Top, ref Width, ref Height);
		// Only the vertical half of the SDK's ROI is kept; GetHRoi keeps the horizontal half of
		// the same call.
		top = (int)(Top / BandBinning);
		height = (int)(Height / BandBinning);
		return result;
	}

	public bool SetHRoi(int left, int width)
	{
		uint Left = (uint)(left * SampleBinning);
		uint Width = (uint)(width * SampleBinning);
		return ZenlanoCamSdk.ZenlanoCam_SendHRoi(Left, Width);
	}

	public bool GetHRoi(out int left, out int width)
	{
		uint Left = 0u;
		uint Top = 0u;
		uint Width = 0u;
		uint Height = 0u;
		bool result = ZenlanoCamSdk.ZenlanoCam_ReturnRoiInf(ref Left, ref Top, ref Width, ref Height);
		left = (int)(Left / SampleBinning);
		width = (int)(Width / SampleBinning);
		return result;
	}

	public bool SetRoi(int index, bool enable, int top, int height)
	{
		uint Top = (uint)(top * BandBinning);
		uint Height = (uint)(height * BandBinning);
		bool flag;
		// ROI 0 is always sent as enabled, whatever the enable argument says; other indices pass
		// the flag through.
		if (index == 0)
		{
			flag = ZenlanoCamSdk.ZenlanoCam_SendVRoi((uint)index, Enable: true, Top, Height);
		}
		else
		{
			flag = ZenlanoCamSdk.ZenlanoCam_SendVRoi((uint)index, enable, Top, Height);
		}
		return flag;
	}

	public bool GetRoiNum(out int num)
	{
		// Always reports success; the count is taken directly from the SDK.
		num = ZenlanoCamSdk.ZenlanoCam_ReturnRioList();
		return true;
	}

	public bool GetRoi(int index, out bool enable, out int top, out int height)
	{
		enable = false;
		uint Top = 0u;
		uint Height = 0u;
		bool flag = ZenlanoCamSdk.ZenlanoCam_ReturnFidRoiInf((uint)index, ref enable, ref Top, ref Height);
		top = (int)(Top / BandBinning);
		height = (int)(Height / BandBinning);
		return flag;
	}

	public bool GetIsMulRoiMode()
	{
		uint CameraMode = 0u;
		GetRoiNum(out var num);
		// Builds a mask of enabled ROIs with ROI i's mask shifted by 2*i bits. With ROIs 0 and 1
		// both on, the mask is M | M<<2, which differs from M, so the result is false. A failed
		// ROI read counts as disabled.
		for (int i = 0; i < num; i++)
		{
			if (GetRoi(i, out var enable, out var _, out var _) && enable)
			{
				CameraMode |= ZenlanoCamSdk.ZENLANO_FID0_ROI_MASK << 2 * i;
			}
		}
		// only ROI 0 on: the SDK's ZENLANO_NOR_ROI_MODE
		return ZenlanoCamSdk.ZENLANO_FID0_ROI_MASK == CameraMode;
	}

	public bool GetTriggerEnable(out bool enable)
	{
		enable = false;
		bool success = ZenlanoCamSdk.ZenlanoCam_ReturnTriggerInf(ref enable);
		// The SDK flag has the opposite sense to "enabled", so it is negated here;
		// SetTriggerEnable negates it again, keeping the pair consistent.
		enable = !enable;
		return success;
	}

	public void GetTriggerActivations(out List<EnumTriggerActivation> activations)
	{
		activations = new List<EnumTriggerActivation>();
		int value = ZenlanoCamSdk.ZenlanoCam_ReturnTriggerPolarityList();
		// Each supported polarity sits in its own hex nibble: 0x1 rising, 0x10 falling, 0x100
		// high, 0x1000 low. A value of 0x11 yields rising and falling.
		if ((value & 1) == 1)
		{
			activations.Add(EnumTriggerActivation.TriggerActivation_RisingEdge);
		}
		if ((value & 0x10) == 0x10)
		{
			activations.Add(EnumTriggerActivation.TriggerActivation_FallingEdge);
		}
		if ((value & 0x100) == 0x100)
		{
			activations.Add(EnumTriggerActivation.TriggerActivation_LevelHigh);
		}
		if ((value & 0x1000) == 0x1000)
		{
			activations.Add(EnumTriggerActivation.TriggerActivation_LevelLow);
		}
	}

	public void GetTriggerActivation(out EnumTriggerActivation activation)
	{
		// The current polarity uses codes 1 to 4, not the nibble bits from the capability list;
		// any other code throws.
		switch (ZenlanoCamSdk.ZenlanoCam_ReturnTriggerPolarity())
		{
		case 1:
			activation = EnumTriggerActivation.TriggerActivation_RisingEdge;
			break;
		case 2:
			activation = EnumTriggerActivation.TriggerActivation_FallingEdge;
			break;
		case 3:
			activation = EnumTriggerActivation.TriggerActivation_LevelHigh;
			break;
		case 4:
			activation = EnumTriggerActivation.TriggerActivation_LevelLow;
			break;
		default:
			throw new NotSupportedException("未识别的TriggerActivation");
		}
	}

	public bool SetTriggerActivation(EnumTriggerActivation activation)
	{
		uint param = 0u;
		switch (activation)
		{
		case EnumTriggerActivation.TriggerActivation_RisingEdge:
			param = 1u;
			break;
		case EnumTriggerActivation.TriggerActivation_FallingEdge:
			param = 2u;
			break;
		case EnumTriggerActivation.TriggerActivation_LevelHigh:
			param = 3u;
			break;
		case EnumTriggerActivation.TriggerActivation_LevelLow:
			param = 4u;
			break;
		// An unmapped activation returns false without calling the SDK.
		default:
			return false;
		}
		return ZenlanoCamSdk.ZenlanoCam_SendTriggerPolarity(param);
	}

	public bool SetTriggerEnable(bool enable)
	{
		// Inverted to match the SDK's opposite-sense flag, as in GetTriggerEnable.
		return ZenlanoCamSdk.ZenlanoCam_SendTrigger(!enable);
	}

	public bool GetBandBinnings(out List<EnumBinning> binnings)
	{
		binnings = new List<EnumBinning> { EnumBinning.Bx1 };
		int ret_list = ZenlanoCamSdk.ZenlanoCam_ReturnBinningList();
		// Bx1 is always listed. Some capability bits are shared with GetSampleBinnings: 0x100 adds
		// Bx2 to both lists, while 0x1000000 adds Bx2 here but Bx4 there.
		if ((ret_list & 1) == 1 || (ret_list & 0x100) == 0x100 || (ret_list & 0x1000000) == 0x1000000)
		{
			binnings.Add(EnumBinning.Bx2);
		}
		if ((ret_list & 0x1000) == 0x1000 || (ret_list & 0x100000) == 0x100000 || (ret_list & 0x10000000) == 0x10000000)
		{
			binnings.Add(EnumBinning.Bx4);
		}
		return true;
	}

	public bool GetBandBinning(out EnumBinning binning)
	{
		uint ret_bin = 0u;
		bool success = ZenlanoCamSdk.ZenlanoCam_ReturnBinningVSizeInf(ref ret_bin);
		switch (ret_bin)
		{
		case 1u:
			binning = EnumBinning.Bx1;
			// Reading the band binning also refreshes the cache used for vertical ROI scaling.
			BandBinning = 1;
			break;
		case 2u:
			binning = EnumBinning.Bx2;
			BandBinning = 2;
			break;
		case 4u:
			binning = EnumBinning.Bx4;
			BandBinning = 4;
			break;
		// Any other value, including 0, maps to Bx1 and resets the cache to 1, even when the SDK
		// call reported failure.
		default:
			binning = EnumBinning.Bx1;
			BandBinning = 1;
			break;
		}
		return success;
	}

	public bool GetSampleBinnings(out List<EnumBinning> binnings)
	{
		binnings = new List<EnumBinning> { EnumBinning.Bx1 };
		int ret_list = ZenlanoCamSdk.ZenlanoCam_ReturnBinningList();
		// Bx1 is always listed; only 0x10 and 0x100 add Bx2 for this axis.
		if ((ret_list & 0x10) == 0x10 || (ret_list & 0x100) == 0x100)
		{
			binnings.Add(EnumBinning.Bx2);
		}
		if ((ret_list & 0x10000) == 0x10000 || (ret_list & 0x1000000) == 0x1000000 || (ret_list & 0x10000000) == 0x10000000)
		{
			binnings.Add(EnumBinning.Bx4);
		}
		return true;
	}

	public bool GetSampleBinning(out EnumBinning binning)
	{
		uint ret_bin = 0u;
		bool success = ZenlanoCamSdk.ZenlanoCam_ReturnBinningHSizeInf(ref ret_bin);
		switch (ret_bin)
		{
		case 1u:
			binning = EnumBinning.Bx1;
			// Reading the sample binning also refreshes the cache used for horizontal ROI scaling.
			SampleBinning = 1;
			break;
		case 2u:
			binning = EnumBinning.Bx2;
			SampleBinning = 2;
			break;
		case 4u:
			binning = EnumBinning.Bx4;
			SampleBinning = 4;
			break;
		default:
			binning = EnumBinning.Bx1;
			SampleBinning = 1;
			break;
		}
		return success;
	}

	public bool SetSampleBinning(EnumBinning binning)
	{
		uint param = 0u;
		switch (binning)
		{
		case EnumBinning.Bx1:
			param = 1u;
			break;
		case EnumBinning.Bx2:
			param = 2u;
			break;
		case EnumBinning.Bx4:
			param = 4u;
			break;
		}
		bool success = ZenlanoCamSdk.ZenlanoCam_SendBinningHSize(param);
		// The cache changes only when the SDK accepts the value, so ROI scaling stays matched to
		// the camera after a rejected write.
		if (success)
		{
			SampleBinning = (int)param;
		}
		return success;
	}

	public bool SetBandBinning(EnumBinning binning)
	{
		uint param = 0u;
		switch (binning)
		{
		case EnumBinning.Bx1:
			param = 1u;
			break;
		case EnumBinning.Bx2:
			param = 2u;
			break;
		case EnumBinning.Bx4:
			param = 4u;
			break;
		}
		bool success = ZenlanoCamSdk.ZenlanoCam_SendBinningVSize(param);
		// As with the sample axis, the band cache is updated only after the SDK accepts the new
		// value.
		if (success)
		{
			BandBinning = (int)param;
		}
		return success;
	}

	public bool SetBinningMode(ZenlanoCam_BinningMode mode = ZenlanoCam_BinningMode.binningSum)
	{
		// The SDK takes a bool where true means averaging; the enum's integer value is not sent,
		// and the default Sum sends false.
		return ZenlanoCamSdk.ZenlanoCam_SendBinningMode(mode == ZenlanoCam_BinningMode.binningAvg);
	}

	public bool GetBinningMode(out ZenlanoCam_BinningMode mode)
	{
		bool param = false;
		bool flag = ZenlanoCamSdk.ZenlanoCam_ReturnBinningModeInf(ref param);
		// Mirrors SetBinningMode: true reads back as Avg and false as Sum.
		mode = ((!param) ? ZenlanoCam_BinningMode.binningSum : ZenlanoCam_BinningMode.binningAvg);
		return flag;
	}

	public void GetExposureMode(out EnumExposureMode exposureMode)
	{
		bool on_off = false;
		if (ZenlanoCamSdk.ZenlanoCam_ReturnAgcInf(ref on_off))
		{
			// An active AGC flag reads as Auto mode; a failed read is treated as Timed.
			exposureMode = ((!on_off) ? EnumExposureMode.ExposureMode_Timed : EnumExposureMode.ExposureMode_Auto);
		}
		else
		{
			exposureMode = EnumExposureMode.ExposureMode_Timed;
		}
	}

	public bool SetExposureMode(EnumExposureMode exposureMode)
	{
		// Every mode other than Timed turns AGC on.
		bool flag = exposureMode != EnumExposureMode.ExposureMode_Timed;
		return ZenlanoCamSdk.ZenlanoCam_SendAgc(flag);
	}

	public bool GetSampleDirection(out EnumDirection direction)
	{
		bool param = false;
		bool flag = ZenlanoCamSdk.ZenlanoCam_ReturnHFlipInf(ref param);
		// The sample axis maps to the SDK's horizontal flip, and true means Reverse.
		direction = ((!param) ? EnumDirection.DirectionForward : EnumDirection.DirectionReverse);
		return flag;
	}

	public bool SetSampleDirection(EnumDirection direction)
	{
		bool param = direction == EnumDirection.DirectionReverse;
		return ZenlanoCamSdk.ZenlanoCam_SendHFlip(param);
	}

	public bool GetBandDirection(out EnumDirection direction)
	{
		bool param = false;
		// The band axis maps to the vertical flip, with the same Reverse convention.
		bool flag = ZenlanoCamSdk.ZenlanoCam_ReturnVFlipInf(ref param);
		direction = ((!param) ? EnumDirection.DirectionForward : EnumDirection.DirectionReverse);
		return flag;
	}

	public bool SetBandDirection(EnumDirection direction)
	{
		bool param = direction == EnumDirection.DirectionReverse;
		return ZenlanoCamSdk.ZenlanoCam_SendVFlip(param);
	}

	public bool GetCameraInitStatus()
	{
		bool init_flag = false;
		// The SDK's return value is ignored; only the flag is returned, and it stays false unless
		// the SDK sets it.
		ZenlanoCamSdk.ZenlanoCam_ReturnCameraInitStatus(ref init_flag);
		return init_flag;
	}
}
