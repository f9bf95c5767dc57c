/*
 * xUnit tests that drive ZenlanoCamera against a device whose setup comes from CAMTH_ environment
 * variables, which the tests write through libc setenv. Each test opens the first enumerated
 * camera through Open, which keeps it in the camera field so Dispose can close it afterwards. Grab
 * collects the frames delivered during a timed free run, and Pixel reads the first sample of one
 * band row. Several tests also build a ZenlanoCameraCmdExtern with null to read or change device
 * state directly, alongside the camera that set it.
 */
using Cameras;
using Cameras.Parms;
using Cameras.Zenlano;
using Cameras.Zenlano.Entitys;
using Cameras.Zenlano.Expands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

// The CamTH stand-in holds one process-wide camera.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cameras.Zenlano.Tests
{
    public class CameraTests : IDisposable
    {
        // .NET keeps its own copy of the environment: the stand-in reads the C library's.
        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetEnv(string name, string value, int overwrite);

        /// <summary>
        /// Last camera opened, kept so Dispose can close it even when an assertion fails partway.
        /// </summary>
        private ZenlanoCamera camera;

        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the variables that some tests
        /// change: one USB3 device with serial 1A2B and no unplugging.
        /// </summary>
        public CameraTests()
        {
            SetEnv("CAMTH_DEVICES", "1A2B:USB3", 1);
            SetEnv("CAMTH_UNPLUG_AFTER", "0", 1);
        }

        public void Dispose()
        {
            // Several tests close the camera themselves, and some never create one, hence the null
            // check and the IsOpen test.
            if (camera?.IsOpen == true)
                camera.CloseCamera();
        }

        private ZenlanoCamera Open(FigSpecInf inf = null, params IBaseParam[] param)
        {
            // The camera field is assigned before OpenCamera, so a throwing open still leaves
            // Dispose something to check.
            camera = new ZenlanoCamera(new ZenlanoEnumerate().GetCameras()[0], inf);
            camera.OpenCamera(param);
            return camera;
        }

        private List<GrabData> Grab(int milliseconds)
        {
            var frames = new List<GrabData>();
            // Subscribing before StartGrab means no frame of the run is missed.
            camera.GrabedData += frames.Add;
            camera.StartGrab();
            // The frame count depends on timing, so most tests only require frames or take the
            // last one.
            Thread.Sleep(milliseconds);
            camera.StopGrab();
            return frames;
        }

        private static int Pixel(GrabData data, int band)
        {
            // Offset band * Samples * 2 is the start of that band's row, e.g. band 7 starts at
            // byte 14 * Samples.
            return BitConverter.ToUInt16(data.Values, band * data.Samples * 2);
        }

        [Fact]
        public void GetCamerasListsEachSerialOnceAndSkipsEmptyOnes()
        {
            // Five entries of serial:connection; the serial 0 at position 2 and the second 1A2B at
            // position 3 are expected to be dropped, and DeviceIndex keeps each entry's position
            // in this list.
            SetEnv("CAMTH_DEVICES", "1A2B:USB3,FF00:USB2,0:USB3,1A2B:USB2,C:GE", 1);
            var cameras = new ZenlanoEnumerate().GetCameras().Cast<ZenlanoCameraInfo>().ToList();
            Assert.Equal(new[] { "1A2B", "FF00", "C" }, cameras.Select(c => c.SensorSN));
            Assert.Equal(new[] { 0, 1, 4 }, cameras.Select(c => c.DeviceIndex));
            Assert.Equal(new[] { EnumConnectionMethod.USB3, EnumConnectionMethod.USB2, EnumConnectionMethod.None },
                cameras.Select(c => c.ConnectionMethod));
            // GE maps to no connection method, yet the device keeps GE as its driver type.
            Assert.Equal("GE", cameras[2].Device.driverType);
        }

        [Fact]
        public void OpenSetsUpTheCameraAppliesTheParametersAndCloseClosesIt()
        {
            // BandStart and BandNumber are expected to become ROI 0 with top 100 and height 40;
            // the last argument of each parameter is the value read back below.
            Open(new FigSpecInf { BandStart = 100, BandNumber = 40 }, new ExposureTime(0, 0, 20000), new Gain(0, 0, 6));
            var sdk = new ZenlanoCameraCmdExtern(null);
            Assert.True(camera.IsOpen);
            Assert.True(sdk.GetBinningMode(out ZenlanoCam_BinningMode mode));
            Assert.Equal(ZenlanoCam_BinningMode.binningSum, mode);
            Assert.True(sdk.GetRoi(0, out bool enable, out int top, out int height));
            Assert.Equal((true, 100, 40), (enable, top, height));
            Assert.Equal(EnumTriggerMode.Off, camera.GetTriggerMode().Value);
            Assert.Equal(20000, camera.GetExposureTime().Value);
            Assert.Equal(6, camera.GetGain().Value);

            camera.CloseCamera();
            Assert.False(camera.IsOpen);
            Assert.False(sdk.GetCameraInitStatus());
        }

        [Fact]
        public void OpenThrowsTheFrameworkMessageAndClosesWhatItOpened()
        {
            var info = new ZenlanoEnumerate().GetCameras()[0];
            // Rows 1100 to 1199 are outside what the device accepts; the open must fail and leave
            // the SDK uninitialized.
            camera = new ZenlanoCamera(info, new FigSpecInf { BandStart = 1100, BandNumber = 100 });
            Assert.Throws<Exception>(() => camera.OpenCamera());
            Assert.False(new ZenlanoCameraCmdExtern(null).GetCameraInitStatus());

            // With no devices listed, opening the already enumerated info fails with the
            // OpenFailed message.
            SetEnv("CAMTH_DEVICES", "", 1);
            camera = new ZenlanoCamera(info, null);
            var ex = Assert.Throws<Exception>(() => camera.OpenCamera());
            Assert.Equal(camera.ResultErrorMessage(EnumResultErrorCode.OpenFailed), ex.Message);
            Assert.False(camera.IsOpen);
        }

        [Fact]
        public void BandRangeComesFromTheCalibrationElseFixedCountElseTheSensorHeight()
        {
            var sdk = new ZenlanoCameraCmdExtern(null);
            // The three cases: a calibrated band range, a fixed count starting at row 0, and no
            // calibration, which uses the full sensor height.
            foreach (var (inf, top, height) in new[] {
                (new FigSpecInf { BandStart = 100, BandNumber = 40 }, 100, 40),
                (new FigSpecInf { FixedCount = 24 }, 0, 24),
                (null, 0, ZenlanoCamSdk.IMG_HEIGHT) })
            {
                Open(inf);
                sdk.GetRoi(0, out bool enable, out int roiTop, out int roiHeight);
                Assert.Equal((top, height), (roiTop, roiHeight));
                Assert.Equal(height, camera.GetBands().Max);
                camera.CloseCamera();
            }
        }

        [Fact]
        public void GrabDeliversFramesOfSamplesByBandsWithTheirTime()
        {
            Open(new FigSpecInf { BandStart = 100, BandNumber = 8 });
            var frames = Grab(200);
            Assert.NotEmpty(frames);
            var frame = frames.Last();
            // Eight bands of 16-bit samples give IMG_WIDTH * 8 * 2 bytes.
            Assert.Equal((ZenlanoCamSdk.IMG_WIDTH, 8), (frame.Samples, frame.Bands));
            Assert.Equal(ZenlanoCamSdk.IMG_WIDTH * 8 * 2, frame.Values.Length);
            // The expected first samples match the sensor rows of bands 0 and 7, ROI top 100 plus
            // the band.
            Assert.Equal(new[] { 100, 107 }, new[] { Pixel(frame, 0), Pixel(frame, 7) });
            // Later frames carry a larger time than the first, within the first second.
            Assert.InRange(frame.Milliseconds, frames[0].Milliseconds + 1, 1000);
        }

        [Fact]
        public void FixedWavelengthsKeepOnlyTheNearestBandsInTheirOrder()
        {
            // Wavelengths 400 to 470 in steps of 10; 452 is nearest 450 (band 5, row 105) and 411
            // nearest 410 (band 1, row 101).
            Open(new FigSpecInf
            {
                BandStart = 100,
                BandNumber = 8,
                Wavelengths = Enumerable.Range(0, 8).Select(i => 400 + 10.0 * i).ToArray(),
                FixedWavelengths = new[] { 452.0, 411.0 }
            });
            var frame = Grab(200).Last();
            Assert.Equal(2, frame.Bands);
            // The output keeps the FixedWavelengths order, not ascending order.
            Assert.Equal(new[] { 105, 101 }, new[] { Pixel(frame, 0), Pixel(frame, 1) });
        }

        [Fact]
        public void FrameRateIsLimitedByTheExposureAndReportsItsChange()
        {
            Open(null, new ExposureTime(0, 0, 10000));
            var changed = new List<EnumParamType>();
            camera.ParamChanged += types => changed.AddRange(types);
            var fps = camera.GetAcquisitionFrameRate();
            // The maximum matches 1,000,000 divided by the exposure of 10000.
            Assert.Equal((1f, 100f, 100f), (fps.Min, fps.Max, fps.Value));

            Assert.True(camera.SetAcquisitionFrameRate(50));
            Assert.Equal(50, camera.GetAcquisitionFrameRate().Value);
            // No event is expected while SyncParamChanged is off.
            Assert.Empty(changed);
            camera.SyncParamChanged = true;
            // 150 is above the maximum of 100, so it is refused, yet the event is still expected
            // once synchronisation is on.
            Assert.False(camera.SetAcquisitionFrameRate(150));
            Assert.Equal(50, camera.GetAcquisitionFrameRate().Value);
            Assert.Equal(new[] { EnumParamType.AcquisitionFrameRate }, changed);
        }

        [Fact]
        public void ALongExposureLowersTheFrameRateAndATooShortOneIsRefused()
        {
            Open();
            var time = camera.GetExposureTime();
            Assert.Equal((10f, 9.999999E+06f, 5000f), (time.Min, time.Max, time.Value));
            Assert.True(camera.SetExposureTime(20000));
            Assert.Equal(20000, camera.GetExposureTime().Value);
            // An exposure of 20000 lowers the rate to 1,000,000 / 20000 = 50.
            Assert.Equal(50, camera.GetAcquisitionFrameRate().Value, 0.01);
            // 5 is below the minimum of 10.
            Assert.False(camera.SetExposureTime(5));
            Assert.Equal(20000, camera.GetExposureTime().Value);
        }

        [Fact]
        public void ExposureModeSwitchesTheAgc()
        {
            Open();
            var mode = camera.GetExposureMode();
            Assert.Equal(new[] { EnumExposureMode.Timed, EnumExposureMode.TriggerWidth }, mode.Values);
            Assert.Equal(EnumExposureMode.Timed, mode.Value);
            // Auto is accepted although the offered list names only Timed and TriggerWidth.
            Assert.True(camera.SetExposureMode(EnumExposureMode.ExposureMode_Auto));
            Assert.Equal(EnumExposureMode.ExposureMode_Auto, camera.GetExposureMode().Value);
            Assert.True(camera.SetExposureMode(EnumExposureMode.Timed));
            Assert.Equal(EnumExposureMode.Timed, camera.GetExposureMode().Value);
        }

        [Fact]
        public void GainIsSetWithinItsRange()
        {
            Open();
            var gain = camera.GetGain();
            Assert.Equal((1f, 16f, 1f), (gain.Min, gain.Max, gain.Value));
            Assert.True(camera.SetGain(6));
            Assert.False(camera.SetGain(17));
            Assert.Equal(6, camera.GetGain().Value);
        }

        [Fact]
        public void PixelFormatFollowsTheBitDepthAndAcceptsOnlyTheCurrentOne()
        {
            Open();
            var format = camera.GetPixelFormat();
            Assert.Equal(new[] { EnumPixelFormat.Depth12 }, format.Values);
            Assert.Equal(EnumPixelFormat.Depth12, format.Value);
            Assert.True(camera.SetPixelFormat(EnumPixelFormat.Depth12));
            // Only the current 12-bit format is accepted.
            Assert.False(camera.SetPixelFormat(EnumPixelFormat.Depth8));
        }

        [Fact]
        public void GeometryReportsSizesBinningsAndOneZonePerRoi()
        {
            Open(new FigSpecInf { BandStart = 100, BandNumber = 40 });
            var samples = camera.GetSamples();
            // Samples span the full width, from a minimum of 4 in steps of 2.
            Assert.Equal((ZenlanoCamSdk.IMG_WIDTH, 4, 2, ZenlanoCamSdk.IMG_WIDTH), (samples.Max, samples.Min, samples.Inc, samples.Value));
            var bands = camera.GetBands();
            Assert.Equal((40, 4, 2, 40), (bands.Max, bands.Min, bands.Inc, bands.Value));
            Assert.Equal(new[] { EnumBinning.Bx1, EnumBinning.Bx2 }, camera.GetSampleBinning().Values);
            Assert.Equal(EnumBinning.Bx1, camera.GetSampleBinning().Value);
            Assert.Equal(new[] { EnumBinning.Bx1, EnumBinning.Bx2 }, camera.GetBandBinning().Values);
            Assert.Equal(EnumBinning.Bx1, camera.GetBandBinning().Value);
            // The band ROI offers eight zones however many bands were opened.
            Assert.Equal(Enumerable.Range(0, 8), camera.GetBandROI().Zones.Select(z => z.Index));
        }

        [Fact]
        public void TriggerOnStopsFreeRunningAndActivationIsOfferedFromThePolarityList()
        {
            Open();
            Assert.Equal(EnumTriggerMode.Off, camera.GetTriggerMode().Value);
            Assert.True(camera.SetTriggerMode(EnumTriggerMode.On));
            Assert.Equal(EnumTriggerMode.On, camera.GetTriggerMode().Value);
            // With the trigger on and no trigger arriving, no frames come within 100 ms.
            Assert.Empty(Grab(100));

            var activation = camera.GetTriggerActivation();
            Assert.Equal(new[] { EnumTriggerActivation.TriggerActivation_RisingEdge, EnumTriggerActivation.TriggerActivation_FallingEdge }, activation.Values);
            Assert.Equal(EnumTriggerActivation.TriggerActivation_RisingEdge, activation.Value);
            Assert.True(camera.SetTriggerActivation(EnumTriggerActivation.TriggerActivation_FallingEdge));
            // LevelHigh is not in the offered list, so it is refused and the falling edge stays.
            Assert.False(camera.SetTriggerActivation(EnumTriggerActivation.TriggerActivation_LevelHigh));
            Assert.Equal(EnumTriggerActivation.TriggerActivation_FallingEdge, camera.GetTriggerActivation().Value);
        }

        [Fact]
        public void DirectionsFlipTheCamera()
        {
            Open();
            Assert.Equal(EnumDirection.positive, camera.GetSampleDirection().Value);
            Assert.True(camera.SetSampleDirection(EnumDirection.negative));
            // The assertions treat negative and DirectionReverse as the same setting, and positive
            // and DirectionForward likewise.
            Assert.Equal(EnumDirection.DirectionReverse, camera.GetSampleDirection().Value);
            Assert.Equal(EnumDirection.DirectionForward, camera.GetBandDirection().Value);
            Assert.True(camera.SetBandDirection(EnumDirection.DirectionReverse));
            Assert.Equal(EnumDirection.negative, camera.GetBandDirection().Value);
        }

        [Fact]
        public void ConnectionLostIsRaisedWhenTheDeviceGoesAway()
        {
            // The device goes away after two frames.
            SetEnv("CAMTH_UNPLUG_AFTER", "2", 1);
            Open();
            int lost = 0;
            camera.ConnectionLost += () => lost++;
            // Exactly two frames and one ConnectionLost are expected from one run.
            Assert.Equal(2, Grab(200).Count);
            Assert.Equal(1, lost);
        }

        [Fact]
        public void CmdExternAnswersTheCallsTheCameraDoesNotUse()
        {
            var sdk = new ZenlanoCameraCmdExtern(null);
            // Here the SDK is initialised and opened by hand, and the finally block undoes both so
            // later tests find it closed.
            Assert.True(sdk.Init());
            sdk.OpenDevice(0);
            try
            {
                Assert.True(sdk.GetCameraInitStatus());
                // The configured USB3 device is expected to report the high-speed USB value.
                Assert.Equal(EnumConnectionMethod.ConnectionMethod_USB_HS, sdk.GetUSB3());
                // Arguments are left, top, width and height.
                Assert.True(sdk.SetRoi(10, 20, 100, 30));
                // Only the horizontal part changes, giving (40, 20, 200, 30).
                Assert.True(sdk.SetHRoi(40, 200));
                // A width two past the sensor width is refused.
                Assert.False(sdk.SetHRoi(0, ZenlanoCamSdk.IMG_WIDTH + 2));
                Assert.True(sdk.GetRoi(out int left, out int top, out int width, out int height));
                Assert.Equal((40, 20, 200, 30), (left, top, width, height));
                Assert.True(sdk.SetSampleBinning(EnumBinning.Bx2) && sdk.SetBandBinning(EnumBinning.Bx2));
                sdk.SetHRoi(40, 200);
                sdk.SetRoi(0, true, 20, 30);
                Assert.True(sdk.GetHRoi(out left, out width) && sdk.GetVRoi(out top, out height));
                // The same rectangle reads back after Bx2 binning on both axes.
                Assert.Equal((40, 20, 200, 30), (left, top, width, height));
                Assert.True(sdk.GetIsMulRoiMode());
                Assert.True(sdk.SetRoi(1, true, 100, 10));
                // Enabling a second ROI ends the single-ROI state that this call reports as true.
                Assert.False(sdk.GetIsMulRoiMode());
                Assert.True(sdk.SetBinningMode(ZenlanoCam_BinningMode.binningAvg));
                sdk.GetBinningMode(out ZenlanoCam_BinningMode mode);
                Assert.Equal(ZenlanoCam_BinningMode.binningAvg, mode);
            }
            finally
            {
                sdk.CloseDevice();
                sdk.UnInit();
            }
        }
    }
}
