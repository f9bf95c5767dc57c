/*
 * Option sets shared by the parameter classes and events, numbered from zero in declaration order.
 * Several enums give a second name to an existing value, such as One for Bx1. Those names compare
 * equal and cannot appear as separate cases in one switch.
 */
namespace Cameras
{
    /// <summary>
    /// The underlying values are 0, 1 and 2, not the factors 1, 2 and 4, so casting one to int does
    /// not give a divisor for FigSpecInf.
    /// </summary>
    public enum EnumBinning
    {
        Bx1,
        Bx2,
        Bx4,
        One = Bx1
    }

    public enum EnumDirection
    {
        DirectionForward,
        DirectionReverse,
        positive = DirectionForward,
        negative = DirectionReverse
    }

    public enum EnumExposureMode
    {
        ExposureMode_Timed,
        ExposureMode_Auto,
        TriggerWidth,
        Timed = ExposureMode_Timed
    }

    public enum EnumConnectionMethod
    {
        None,
        USB2,
        USB3,
        ConnectionMethod_GE,
        ConnectionMethod_USB_NORMAL = USB2,
        ConnectionMethod_USB_HS = USB3
    }

    public enum EnumPixelFormat
    {
        Mono12,
        Depth8,
        Depth12,
        Depth14,
        Depth16
    }

    public enum EnumTriggerMode
    {
        Off,
        On
    }

    public enum EnumTriggerActivation
    {
        TriggerActivation_RisingEdge,
        TriggerActivation_FallingEdge,
        TriggerActivation_LevelHigh,
        TriggerActivation_LevelLow
    }

    public enum EnumSensorType
    {
        None
    }

    public enum EnumParamType
    {
        AcquisitionFrameRate,
        ExposureMode,
        ExposureTime,
        Gain,
        PixelFormat,
        TriggerActivation,
        TriggerMode,
        SampleDirection,
        BandROI,
        BandDirection,
        DigitalShift
    }

    public enum EnumResultErrorCode
    {
        AttemptToOpenFailed,
        OpenFailed,
        StartGrabFailed,
        StopGrabFailed,
        GetFailed
    }
}
