/*
 * Lists connected Zenlano cameras. It initializes the SDK, enumerates devices, and briefly opens
 * each one to read its serial number. It returns one ZenlanoCameraInfo per distinct non-empty
 * serial, with DeviceIndex set to the device's position in the enumeration. Each device is closed
 * after its serial is read, and the SDK is uninitialized once the loop ends.
 */
using Cameras.Zenlano.Entitys;
using Cameras.Zenlano.Expands;
using System;
using System.Collections.Generic;

namespace Cameras.Zenlano
{
    public class ZenlanoEnumerate : Enumerate
    {
        /// <summary>
        /// Devices that fail to open or return no serial are skipped. For a repeated serial only
        /// the first index is kept. Any exception is logged and rethrown.
        /// </summary>
        public override List<ICameraInfo> GetCameras()
        {
            List<ICameraInfo> list = new List<ICameraInfo>();

            try
            {
                Console.WriteLine("开始 GetCameras");
                cameraCmd.Init();
                Console.WriteLine("Init");
                var devices = this.cameraCmd.EnumDevices();
                Console.WriteLine("EnumDevices=" + devices.Length);
                for (int i = 0; i < devices.Length; i++)
                {
                    if (this.cameraCmd.OpenDevice(i))
                    {
                        Console.WriteLine($"OpenDevice i={i}  sn={devices[i].driverName} b={devices[i].driverType}");

                        Console.WriteLine("GetCameraInitStatus");

                        var ret = this.cameraCmd.GetCamSN(out string sn);
                        if (ret && !string.IsNullOrEmpty(sn))
                        {
                            Console.WriteLine("GetCamSN=" + sn);
                            if (!list.Exists(n => n.SensorSN == sn))
                            {
                                ICameraInfo camera = new ZenlanoCameraInfo()
                                {
                                    DeviceIndex = i,
                                    Device = devices[i],
                                    SensorType = EnumSensorType.None,
                                    SensorSN = sn,
                                    ConnectionMethod = (devices[i].driverType == "USB3") ? EnumConnectionMethod.USB3 :
                                     (devices[i].driverType == "USB2") ? EnumConnectionMethod.USB2 : EnumConnectionMethod.None,
                                };
                                list.Add(camera);
                            }
                        }
                        this.cameraCmd.CloseDevice();
                        Console.WriteLine("CloseDevice");
                    }
                }
                this.cameraCmd.UnInit();
                Console.WriteLine("UnInit");
            }
            catch (Exception ex)
            {
                Console.WriteLine("错误信息：" + ex.Message);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// One wrapper, built with a null spec, is reused across GetCameras calls.
        /// </summary>
        private ZenlanoCameraCmdExtern cameraCmd = new ZenlanoCameraCmdExtern(null);
    }
}
