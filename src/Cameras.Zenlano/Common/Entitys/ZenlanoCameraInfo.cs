/*
 * Carries one enumerated camera's index, device record, sensor type, serial string and connection
 * method, exposed through the ICameraInfo interface.
 */
using Cameras.Zenlano.Expands;

namespace Cameras.Zenlano.Entitys;

public class ZenlanoCameraInfo : ICameraInfo
{
	public int DeviceIndex { get; set; }

	public ZenlanoCam_Device Device { get; set; }

	public EnumSensorType SensorType { get; set; }

	public string SensorSN { get; set; }

	public EnumConnectionMethod ConnectionMethod { get; set; }
}
