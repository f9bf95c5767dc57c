/*
 * Lists the connected cameras, opens the first one with an exposure time and gain taken from the
 * two command-line arguments, prints every readable parameter with its limits, then grabs for one
 * second before stopping and closing. The three events are subscribed before OpenCamera, so
 * anything they raise while opening or grabbing is printed. Exit code 1 means no camera was found
 * and 0 means a full run.
 */
using Cameras;
using Cameras.Parms;
using Cameras.Zenlano;
using System;
using System.Linq;
using System.Threading;

// Does the host program's part: finds the cameras, opens the first, shows its parameters and grabs for a second.
var cameras = new ZenlanoEnumerate().GetCameras();
foreach (ICameraInfo info in cameras)
    Console.WriteLine($"Camera {info.SensorSN} ({info.ConnectionMethod})");
if (cameras.Count == 0)
{
    Console.WriteLine("No camera found");
    return 1;
}

// Calibration for 224 bands starting at row 100, with wavelengths from 400 in steps of 2.5, so
// band 223 sits at 957.5.
var inf = new FigSpecInf
{
    BandStart = 100,
    BandNumber = 224,
    Wavelengths = Enumerable.Range(0, 224).Select(i => 400 + 2.5 * i).ToArray()
};
var camera = new ZenlanoCamera(cameras[0], inf) { SyncParamChanged = true };
camera.ConnectionLost += () => Console.WriteLine("Connection lost");
camera.ParamChanged += types => Console.WriteLine("Changed: " + string.Join(", ", types));
camera.GrabedData += data => Console.WriteLine($"Frame {data.Samples} x {data.Bands} at {data.Milliseconds} ms");

// Needs two numeric arguments, or float.Parse throws. The base OpenCamera reads only Value from
// each parameter, handing it to SetExposureTime and then to SetGain.
camera.OpenCamera(new ExposureTime(0, 0, float.Parse(args[0])), new Gain(0, 0, float.Parse(args[1])));

void Range(string name, RangeParam p) => Console.WriteLine($"{name}: {p.Value} ({p.Min} .. {p.Max})");
void Size(string name, Integer p) => Console.WriteLine($"{name}: {p.Value} ({p.Min} .. {p.Max} by {p.Inc})");
void Choice<T>(string name, ListParam<T> p) => Console.WriteLine($"{name}: {p.Value} of {string.Join(", ", p.Values)}");
Range("AcquisitionFrameRate", camera.GetAcquisitionFrameRate());
Range("ExposureTime", camera.GetExposureTime());
Choice("ExposureMode", camera.GetExposureMode());
Range("Gain", camera.GetGain());
Choice("PixelFormat", camera.GetPixelFormat());
Size("Samples", camera.GetSamples());
Size("Bands", camera.GetBands());
Choice("SampleBinning", camera.GetSampleBinning());
Choice("BandBinning", camera.GetBandBinning());
foreach (BandZone zone in camera.GetBandROI().Zones)
    Console.WriteLine($"BandROI {zone.Index}: {(zone.Enable ? "on" : "off")}, offset {zone.Offset.Value}, size {zone.Size.Value}");
Choice("TriggerMode", camera.GetTriggerMode());
Choice("TriggerActivation", camera.GetTriggerActivation());
Choice("SampleDirection", camera.GetSampleDirection());
Choice("BandDirection", camera.GetBandDirection());
Range("DigitalShift", camera.GetDigitalShift());

camera.StartGrab();
Thread.Sleep(1000);
camera.StopGrab();
camera.CloseCamera();
return 0;
