/*
 * Adapts a Zenlano camera, driven through a ZenlanoCameraCmdExtern command wrapper, to the shared
 * Camera base so callers can open, configure and stream frames from it. OpenCamera initializes the
 * SDK and opens the device at the index held in the camera info. It then registers a disconnect
 * callback and writes a fixed startup setup before calling the base class. StartGrab starts the
 * device and a background thread that copies each frame into a byte array and raises GrabedData;
 * StopGrab clears the loop flag, stops the device and joins that thread. Getters pair a current
 * device value with its range or option list, and setters forward to the device and may raise
 * ParamChanged.
 */
using Cameras.Parms;
using Cameras.Zenlano.Entitys;
using Cameras.Zenlano.Expands;
using Cameras.Tools;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Cameras.Zenlano
{
    public class ZenlanoCamera : Camera
    {
        /// <summary>
        /// Kept for the FixedWavelengths check in StartGrab and also handed to the command wrapper
        /// in the constructor.
        /// </summary>
        private readonly FigSpecInf inf;

        /// <summary>
        /// Null when the sensor info is not a ZenlanoCameraInfo, because the constructor uses an
        /// as-cast; OpenCamera reads DeviceIndex from it.
        /// </summary>
        private ZenlanoCameraInfo cameraInfo;

        /// <summary>
        /// Loop condition for the grab thread: set true just before the thread starts and set false
        /// first thing in StopGrab.
        /// </summary>
        private bool _threadFlag = false;
        private Thread _grabThread;

        private ZenlanoCameraCmdExtern camera;
        /// <summary>
        /// Cache of band ROI zones, filled by GetBandROI on its first call; nothing here clears it,
        /// so later calls return copies of that first snapshot.
        /// </summary>
        private List<BandZone> zones = new List<BandZone>();
        /// <summary>
        /// Held in a field so the delegate passed to the native SDK stays reachable and is not
        /// garbage collected while the SDK can still call it.
        /// </summary>
        private ZenlanoCamSdk.USBDisconnectCallback disconnectCallback;

        public ZenlanoCamera(ICameraInfo senser, FigSpecInf inf) : base(senser, inf)
        {
            this.inf = inf;
            cameraInfo = senser as ZenlanoCameraInfo;
            this.camera = new ZenlanoCameraCmdExtern(inf);
        }
        public override event ConnectionLostEvent ConnectionLost;
        public override event GrabedDataEvent GrabedData;
        public override event ParamChangedEvent ParamChanged;

        /// <summary>
        /// Does nothing if already open. A failed Init throws directly, while every later failure
        /// goes through OpenFailed so the opened device is closed before the exception leaves. The
        /// device must be open before the callback is registered and settings are written.
        /// </summary>
        public override void OpenCamera(params IBaseParam[] param)
        {
            if (IsOpen)
                return;
            Console.WriteLine("Init");
            if (!this.camera.Init())
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.AttemptToOpenFailed));
            Console.WriteLine("OpenDevice");
            if (!this.camera.OpenDevice(cameraInfo.DeviceIndex))
                throw OpenFailed();
            // Forwards an SDK USB disconnect to the ConnectionLost event, raised on whatever
            // thread the SDK uses.
            disconnectCallback = () => ConnectionLost?.Invoke();
            ZenlanoCamSdk.ZenlanoCam_RegisterDisconnectCallback(disconnectCallback);
            Console.WriteLine("SetBinningMode");
            if (!this.camera.SetBinningMode(ZenlanoCam_BinningMode.binningSum))
                throw OpenFailed();
            Console.WriteLine("SetTriggerEnable");
            if (!this.camera.SetTriggerEnable(false))
                throw OpenFailed();
            Console.WriteLine("SetSampleBinning");
            if (!this.camera.SetSampleBinning(EnumBinning.One))
                throw OpenFailed();
            Console.WriteLine("SetBandBinning");
            if (!camera.SetBandBinning(EnumBinning.One))
                throw OpenFailed();
            Console.WriteLine("GetHeightMax");
            // Its return value is not checked; the reported y and maximum height become the
            // enabled region 0 set by SetRoi below.
            this.camera.GetHeightMax(out int y, out int height, out int heightMin, out int heightInc);
            Console.WriteLine($"SetRoi e y{y} height{height}");
            if (!camera.SetRoi(0, true, y, height))
                throw OpenFailed();
            Console.WriteLine("OpenCamera  Ok ");
            // Reached only after every setup step above has succeeded.
            base.OpenCamera(param);
        }

        /// <summary>
        /// Closes the device and uninitializes the SDK first, then returns the exception for the
        /// caller to throw, so a half-opened camera is released.
        /// </summary>
        private Exception OpenFailed()
        {
            CloseCamera();
            return new Exception(ResultErrorMessage(EnumResultErrorCode.OpenFailed));
        }

        /// <summary>
        /// Device is closed before the SDK is uninitialized, then the base class runs; OpenFailed
        /// also calls this during a failed open.
        /// </summary>
        public override void CloseCamera()
        {
            this.camera.CloseDevice();
            this.camera.UnInit();
            base.CloseCamera();
        }

        /// <summary>
        /// No-op unless the camera is open and not already grabbing. A StartDevice failure throws
        /// with the OpenFailed code. Any exception inside the try block is wrapped with the
        /// StartGrabFailed code.
        /// </summary>
        public override void StartGrab()
        {
            if (!IsOpen || IsGrab)
                return;
            if (!this.camera.StartDevice())
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.OpenFailed));
            try
            {
                // The wavelength lookup runs only when fixed wavelengths are configured.
                if (inf?.FixedWavelengths?.Length > 0)
                    GetWavelength();
                _threadFlag = true;
                // A background thread does not keep the process alive if StopGrab is never called.
                _grabThread = new Thread(OnGetGrabData) { IsBackground = true, Priority = ThreadPriority.Highest };
                _grabThread.Start();
                base.StartGrab();
            }
            catch (Exception ex)
            {
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.StartGrabFailed), ex);
            }
        }

        /// <summary>
        /// No-op unless open and grabbing. The flag is cleared before the device is stopped, and
        /// Join then waits for the grab loop to finish its current pass before the base class marks
        /// grabbing as stopped.
        /// </summary>
        public override void StopGrab()
        {
            if (!IsOpen || !IsGrab)
                return;
            try
            {
                _threadFlag = false;
                this.camera.StopDevice();
                _grabThread.Join();
                base.StopGrab();
            }
            catch (Exception ex)
            {
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.StopGrabFailed), ex);
            }
        }

        /// <summary>
        /// Width and height are read once when the thread starts, so they define the size of every
        /// frame copied in this grab session.
        /// </summary>
        private void OnGetGrabData()
        {
            this.camera.GetWidth(out int samples);
            this.camera.GetHeight(out int bands);
            while (_threadFlag)
            {
                // A zero pointer means no frame; the loop goes straight to the next call without
                // waiting.
                IntPtr data = this.camera.GetImageData();
                if (data != IntPtr.Zero)
                {
                    // Two bytes per pixel: e.g. 1024 samples by 224 bands gives 1024 * 224 * 2 =
                    // 458,752 bytes, labelled Mono12 below.
                    byte[] values = new byte[samples * bands * 2];
                    Marshal.Copy(data, values, 0, values.Length);
                    GrabData grabData = new GrabData()
                    {
                        Bands = bands,
                        Samples = samples,
                        Milliseconds = GrabTime,
                        PixelFormat = EnumPixelFormat.Mono12,
                        Values = values
                    };
                    // When fixed wave indexes are set, the frame goes through
                    // GrabDataHandler.SKIPBank with them before subscribers see it.
                    if (FixedWaveIndexs?.Length > 0)
                        GrabDataHandler.SKIPBank(grabData, FixedWaveIndexs);
                    // Subscribers run on the grab thread, and each one gets a fresh array.
                    GrabedData?.Invoke(grabData);
                }
            }
        }

        /// <summary>
        /// Throws if either read fails. The out parameters come back as max then min. The current
        /// value is clamped into that range: e.g. fps 120 with range 10 to 100 yields 100.
        /// </summary>
        public override Cameras.Parms.AcquisitionFrameRate GetAcquisitionFrameRate()
        {
            Boolean ret = this.camera.GetFps(out float fps);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            ret = this.camera.GetFpsRange(out float max, out float min);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            fps = Math.Max(Math.Min(fps, max), min);
            return new AcquisitionFrameRate(min, max, fps);
        }

        /// <summary>
        /// The read's return value is ignored, and the offered modes are always Timed and
        /// TriggerWidth, whatever the device reports.
        /// </summary>
        public override Cameras.Parms.ExposureMode GetExposureMode()
        {
            this.camera.GetExposureMode(out EnumExposureMode mode);
            return new ExposureMode(
                            new List<EnumExposureMode> {
                EnumExposureMode.Timed,EnumExposureMode.TriggerWidth },
                            mode);
        }

        /// <summary>
        /// Same read-then-clamp pattern as the frame rate: a time outside the reported range is
        /// pulled to the nearest bound.
        /// </summary>
        public override Cameras.Parms.ExposureTime GetExposureTime()
        {
            Boolean ret = this.camera.GetExposureTime(out float time);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            ret = this.camera.GetExposureTimeRange(out float max, out float min);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));

            time = Math.Max(Math.Min(time, max), min);
            return new ExposureTime(min, max, time);
        }

        /// <summary>
        /// Unlike frame rate and exposure time, the gain value is returned without clamping to its
        /// range.
        /// </summary>
        public override Cameras.Parms.Gain GetGain()
        {
            Boolean ret = this.camera.GetGain(out int gain);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            ret = this.camera.GetGainRange(out int gainMax, out int gainMin);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));

            return new Gain(gainMin, gainMax, gain);
        }

        /// <summary>
        /// Both reads ignore their return values, so a failed read passes through whatever the out
        /// parameters hold.
        /// </summary>
        public override Cameras.Parms.PixelFormat GetPixelFormat()
        {
            this.camera.GetPixelFormats(out List<EnumPixelFormat> pixelFormats);
            this.camera.GetPixelFormat(out EnumPixelFormat pixelFormat);
            return new PixelFormat(pixelFormats, pixelFormat);
        }

        public override Cameras.Parms.SampleBinning GetSampleBinning()
        {
            this.camera.GetSampleBinnings(out List<EnumBinning> binnings);
            this.camera.GetSampleBinning(out EnumBinning binning);
            return new SampleBinning(binnings, binning);
        }

        /// <summary>
        /// The x offset from GetWidthMax is not used; the signed SDK values are cast to uint for
        /// the Samples parameter.
        /// </summary>
        public override Cameras.Parms.Samples GetSamples()
        {
            Boolean ret = this.camera.GetWidthMax(out int x, out int samplesMax, out int samplesMin, out int inc);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            ret = this.camera.GetWidth(out int samplesValue);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            return new Samples((uint)samplesMax, (uint)samplesMin, (uint)inc, (uint)samplesValue);
        }

        public override Cameras.Parms.BandBinning GetBandBinning()
        {
            this.camera.GetBandBinnings(out List<EnumBinning> binnings);
            this.camera.GetBandBinning(out EnumBinning binning);
            return new BandBinning(binnings, binning);
        }

        /// <summary>
        /// Same pattern as GetSamples, using the height (band) axis.
        /// </summary>
        public override Cameras.Parms.Bands GetBands()
        {
            Boolean ret = this.camera.GetHeightMax(out int y, out int heightMax, out int heightMin, out int inc);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            ret = this.camera.GetHeight(out int heightValue);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            return new Bands((uint)heightMax, (uint)heightMin, (uint)inc, (uint)heightValue);
        }

        /// <summary>
        /// On the first call, each device ROI slot is turned into a zone whose Integer arguments
        /// are max, min, inc and value. Offset max is height minus max(0, heightMin): height 224
        /// and heightMin 8 give 216. A slot keeps its device offset and size only when enabled and
        /// smaller than full height. Otherwise it is recorded as disabled with offset 0 and full
        /// height.
        /// </summary>
        public override Cameras.Parms.BandROI GetBandROI()
        {
            if (this.zones.Count == 0)
            {
                this.camera.GetRoiNum(out int roinum);
                this.camera.GetHeightMax(out int y, out int height, out int heightMin, out int heightInc);
                int defaultHeight = height - Math.Max(0, heightMin);
                for (int i = 0; i < roinum; i++)
                {
                    this.camera.GetRoi(i, out bool enable, out int offset, out int size);
                    if (enable && size != height)
                    {
                        this.zones.Add(new BandZone(i, enable,
                        new Integer(defaultHeight, 0, heightInc, offset), new Integer(height, heightMin, heightInc, size)));
                    }
                    else
                    {
                        this.zones.Add(new BandZone(i, false,
                        new Integer(defaultHeight, 0, heightInc, 0), new Integer(height, heightMin, heightInc, height)));
                    }
                }
            }

            // Deep copies are returned so callers can edit the zones without changing the cache.
            var ret = new List<BandZone>();
            this.zones.ForEach(p => ret.Add(new BandZone(p.Index, p.Enable,
                new Integer(p.Offset.Max, p.Offset.Min, p.Offset.Inc, p.Offset.Value),
                new Integer(p.Size.Max, p.Size.Min, p.Size.Inc, p.Size.Value))));

            return new BandROI(ret);
        }

        public override Cameras.Parms.TriggerActivation GetTriggerActivation()
        {
            this.camera.GetTriggerActivations(out List<EnumTriggerActivation> triggerActivations);
            this.camera.GetTriggerActivation(out EnumTriggerActivation triggerActivation);
            return new TriggerActivation(triggerActivations, triggerActivation);
        }

        public override Cameras.Parms.TriggerMode GetTriggerMode()
        {
            Boolean ret = this.camera.GetTriggerEnable(out bool enable);
            if (!ret)
                throw new Exception(ResultErrorMessage(EnumResultErrorCode.GetFailed));
            // The device exposes trigger only as a flag, so it maps to On or Off.
            EnumTriggerMode value = enable ? EnumTriggerMode.On : EnumTriggerMode.Off;
            return new TriggerMode(new List<EnumTriggerMode> { EnumTriggerMode.Off, EnumTriggerMode.On }, value);
        }

        /// <summary>
        /// ParamChanged fires whenever SyncParamChanged is set, whether or not SetFps succeeded.
        /// </summary>
        public override bool SetAcquisitionFrameRate(float frameRate)
        {
            var ret = this.camera.SetFps(frameRate);
            if (SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.AcquisitionFrameRate });
            }
            return ret;
        }

        public override bool SetExposureMode(EnumExposureMode exposureMode)
        {
            var ret = this.camera.SetExposureMode(exposureMode);
            if (ret && SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.ExposureMode });
            }
            return ret;
        }

        /// <summary>
        /// Notifies exposure time and frame rate together, whether or not the write succeeded, so
        /// listeners re-read the frame rate as well.
        /// </summary>
        public override bool SetExposureTime(float exposureTime)
        {
            var ret = this.camera.SetExposureTime(exposureTime);
            if (SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.ExposureTime, EnumParamType.AcquisitionFrameRate });
            }
            return ret;
        }

        /// <summary>
        /// The gain is truncated to an integer before it is sent: 3.7 becomes 3.
        /// </summary>
        public override bool SetGain(float gain)
        {
            var ret = this.camera.SetGain((int)gain);
            if (ret && SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.Gain });
            }
            return ret;
        }

        /// <summary>
        /// Nothing is written to the device; the result is true only when the requested format
        /// already matches the current one.
        /// </summary>
        public override bool SetPixelFormat(EnumPixelFormat pixelFormat)
        {
            this.camera.GetPixelFormat(out EnumPixelFormat current);
            var ret = pixelFormat == current;
            if (ret && SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.PixelFormat });
            }
            return ret;
        }

        public override bool SetTriggerActivation(EnumTriggerActivation triggerActivation)
        {
            var ret = this.camera.SetTriggerActivation(triggerActivation);
            if (ret && SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.TriggerActivation });
            }
            return ret;
        }

        public override bool SetTriggerMode(EnumTriggerMode triggerMode)
        {
            // Any mode other than Off enables the trigger.
            bool ret = this.camera.SetTriggerEnable(triggerMode != EnumTriggerMode.Off);
            if (ret && SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.TriggerMode });
            }
            return ret;
        }

        public override Cameras.Parms.SampleDirection GetSampleDirection()
        {
            this.camera.GetSampleDirection(out EnumDirection dir);
            return new SampleDirection(new List<EnumDirection> { EnumDirection.positive, EnumDirection.negative }, dir);
        }

        public override bool SetSampleDirection(EnumDirection direction)
        {
            var ret = this.camera.SetSampleDirection(direction);
            if (ret && SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.SampleDirection });
            }
            return ret;
        }

        public override Cameras.Parms.BandDirection GetBandDirection()
        {
            this.camera.GetBandDirection(out EnumDirection dir);
            return new BandDirection(new List<EnumDirection> { EnumDirection.positive, EnumDirection.negative }, dir);
        }

        public override bool SetBandDirection(EnumDirection direction)
        {
            var ret = this.camera.SetBandDirection(direction);
            if (ret && SyncParamChanged)
            {
                // A band direction change is reported as a BandROI change too.
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.BandROI, EnumParamType.BandDirection });
            }
            return ret;
        }

        /// <summary>
        /// 软触发
        /// </summary>
        /// <returns></returns>
        public override bool SoftwareTrigger()
        {
            // Always reports false; no trigger command is sent.
            return false;
        }

        public override Cameras.Parms.DigitalShift GetDigitalShift()
        {
            // Always returns zeros for every field.
            return new DigitalShift(0, 0, 0);
        }

        /// <summary>
        /// Reports success without sending the value to the device; ParamChanged still fires when
        /// SyncParamChanged is set.
        /// </summary>
        public override bool SetDigitalShift(float digitalShift)
        {
            bool ret = true;
            if (ret && SyncParamChanged)
            {
                this.ParamChanged?.Invoke(new EnumParamType[] { EnumParamType.DigitalShift });
            }
            return ret;
        }
    }
}
