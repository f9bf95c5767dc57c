/*
 * Abstract camera base: a subclass supplies the events and a getter and setter for each parameter,
 * while this class keeps the open and grab flags, the grab clock and the fixed-wavelength band
 * lookup. OpenCamera marks the camera open and routes each passed parameter to its setter by
 * runtime type. StartGrab restarts the clock that GrabTime reads, and StopGrab freezes it. The
 * flags have private setters, so overrides of OpenCamera, CloseCamera, StartGrab and StopGrab must
 * call the base method for IsOpen and IsGrab to stay in step.
 */
using Cameras.Parms;
using System;
using System.Diagnostics;

namespace Cameras
{
    public delegate void ConnectionLostEvent();

    public delegate void GrabedDataEvent(GrabData data);

    public delegate void ParamChangedEvent(EnumParamType[] types);

    public abstract class Camera
    {
        private readonly FigSpecInf inf;

        private readonly Stopwatch grabWatch = new Stopwatch();

        protected Camera(ICameraInfo senser, FigSpecInf inf)
        {
            this.inf = inf;
        }

        public abstract event ConnectionLostEvent ConnectionLost;
        public abstract event GrabedDataEvent GrabedData;
        public abstract event ParamChangedEvent ParamChanged;

        public bool IsOpen { get; private set; }

        public bool IsGrab { get; private set; }

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        public bool SyncParamChanged { get; set; }

        /// <summary>
        /// 自开始采集起的毫秒数
        /// </summary>
        protected long GrabTime => grabWatch.ElapsedMilliseconds;

        /// <summary>
        /// 固定波长对应的谱段序号
        /// </summary>
        protected int[] FixedWaveIndexs { get; private set; }

        /// <summary>
        /// Parameters are applied in array order. Types without a case here, such as Samples,
        /// Bands, BandROI and the binnings, are skipped, and the bool each setter returns is
        /// discarded. IsOpen is set before any setter runs.
        /// </summary>
        public virtual void OpenCamera(params IBaseParam[] param)
        {
            IsOpen = true;
            foreach (IBaseParam p in param)
            {
                switch (p)
                {
                    case AcquisitionFrameRate v: SetAcquisitionFrameRate(v.Value); break;
                    case ExposureTime v: SetExposureTime(v.Value); break;
                    case ExposureMode v: SetExposureMode(v.Value); break;
                    case Gain v: SetGain(v.Value); break;
                    case PixelFormat v: SetPixelFormat(v.Value); break;
                    case TriggerActivation v: SetTriggerActivation(v.Value); break;
                    case TriggerMode v: SetTriggerMode(v.Value); break;
                    case SampleDirection v: SetSampleDirection(v.Value); break;
                    case BandDirection v: SetBandDirection(v.Value); break;
                    case DigitalShift v: SetDigitalShift(v.Value); break;
                }
            }
        }

        public virtual void CloseCamera()
        {
            IsGrab = false;
            IsOpen = false;
        }

        public virtual void StartGrab()
        {
            // Restart zeroes the clock, so GrabTime counts from the latest StartGrab rather than
            // adding up across grabs.
            grabWatch.Restart();
            IsGrab = true;
        }

        public virtual void StopGrab()
        {
            // Stopping keeps the elapsed time, so GrabTime holds the length of the last grab until
            // the next StartGrab.
            grabWatch.Stop();
            IsGrab = false;
        }

        /// <summary>
        /// 为每个固定波长找出波长最接近的谱段
        /// </summary>
        protected void GetWavelength()
        {
            // Each fixed wavelength gets a linear scan, and the strict less-than keeps the lower
            // band on ties. With wavelengths 400, 402.5 and 405, a target of 401.25 is 1.25 from
            // both of the first two and yields 0, while a target of 404 yields 2. An empty
            // Wavelengths array yields 0 for every target.
            double[] wavelengths = inf.Wavelengths;
            FixedWaveIndexs = Array.ConvertAll(inf.FixedWavelengths, w =>
            {
                int index = 0;
                for (int i = 1; i < wavelengths.Length; i++)
                {
                    if (Math.Abs(wavelengths[i] - w) < Math.Abs(wavelengths[index] - w))
                        index = i;
                }
                return index;
            });
        }

        public string ResultErrorMessage(EnumResultErrorCode code)
        {
            // Any code outside the five listed falls through to the generic unknown-error message.
            return code switch
            {
                EnumResultErrorCode.AttemptToOpenFailed => "尝试打开相机失败",
                EnumResultErrorCode.OpenFailed => "打开相机失败",
                EnumResultErrorCode.StartGrabFailed => "开始采集失败",
                EnumResultErrorCode.StopGrabFailed => "停止采集失败",
                EnumResultErrorCode.GetFailed => "获取参数失败",
                _ => "未知错误",
            };
        }

        /// <summary>
        /// Setters return a bool that OpenCamera ignores. Only the parameters that have a setter
        /// below take effect when passed to OpenCamera.
        /// </summary>
        public abstract AcquisitionFrameRate GetAcquisitionFrameRate();
        public abstract bool SetAcquisitionFrameRate(float frameRate);
        public abstract ExposureMode GetExposureMode();
        public abstract bool SetExposureMode(EnumExposureMode exposureMode);
        public abstract ExposureTime GetExposureTime();
        public abstract bool SetExposureTime(float exposureTime);
        public abstract Gain GetGain();
        public abstract bool SetGain(float gain);
        public abstract PixelFormat GetPixelFormat();
        public abstract bool SetPixelFormat(EnumPixelFormat pixelFormat);
        public abstract Samples GetSamples();
        public abstract Bands GetBands();
        public abstract SampleBinning GetSampleBinning();
        public abstract BandBinning GetBandBinning();
        public abstract BandROI GetBandROI();
        public abstract TriggerMode GetTriggerMode();
        public abstract bool SetTriggerMode(EnumTriggerMode triggerMode);
        public abstract TriggerActivation GetTriggerActivation();
        public abstract bool SetTriggerActivation(EnumTriggerActivation triggerActivation);
        public abstract SampleDirection GetSampleDirection();
        public abstract bool SetSampleDirection(EnumDirection direction);
        public abstract BandDirection GetBandDirection();
        public abstract bool SetBandDirection(EnumDirection direction);
        public abstract DigitalShift GetDigitalShift();
        public abstract bool SetDigitalShift(float digitalShift);
        public abstract bool SoftwareTrigger();
    }
}
