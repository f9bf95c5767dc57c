/*
 * Declares the binning-mode enum, the device record returned by EnumDevices, and a frame header
 * layout of uint and float fields that the SDK wrapper exchanges.
 */
using System.Security;

namespace Cameras.Zenlano.Expands;

/// <summary>
/// Declaration order makes binningAvg 0 and binningSum 1, but the wrapper sends the SDK a bool
/// instead.
/// </summary>
public enum ZenlanoCam_BinningMode
{
	binningAvg,
	binningSum
}

public struct ZenlanoCam_Device
{
	public string driverName;

	public string driverId;

	public string driverType;
}

public struct ZenlanoCam_HeaderParam
{
	public uint pImageData;

	public uint Moving_Roi_Fid;

	public uint Moving_Roi_Cid;

	public uint WinAddrx;

	public uint WinAddry;

	public uint WinWidth;

	public uint WinHeight;

	public float SensorTemp;

	public uint AGCEnable;

	public uint AECEnable;

	public uint GainNum;

	public float IntTime;

	public uint Cam_Imx_Mode;

	public uint AutoTemp;

	public float fPIDOutput;

	public uint Cmos_Reg_Vsize;

	public uint CameraNo;

	public uint LogicVer;
}
