/*
 * Contract for discovering cameras: a subclass returns a list of ICameraInfo, each giving a
 * sensor's type, serial number and connection method.
 */
using System.Collections.Generic;

namespace Cameras
{
    public interface ICameraInfo
    {
        EnumSensorType SensorType { get; }

        string SensorSN { get; }

        EnumConnectionMethod ConnectionMethod { get; }
    }

    public abstract class Enumerate
    {
        public abstract List<ICameraInfo> GetCameras();
    }
}
