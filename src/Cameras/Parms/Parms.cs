/*
 * Immutable parameter objects returned by camera getters and, for those with setters, passed to
 * OpenCamera. IBaseParam is an empty marker, so a mixed params array can be switched on by type.
 * That is why each parameter has its own class even when two share a base, such as SampleDirection
 * and BandDirection. Range parameters carry float limits and a value, Integer adds a step, and
 * list parameters carry the allowed choices and the current one.
 */
using System.Collections.Generic;

namespace Cameras.Parms
{
    public interface IBaseParam
    {
    }

    public class Integer : IBaseParam
    {
        /// <summary>
        /// The argument order is max, min, inc, value, unlike RangeParam's min, max, value.
        /// </summary>
        public Integer(int max, int min, int inc, int value)
        {
            Max = max;
            Min = min;
            Inc = inc;
            Value = value;
        }

        public int Max { get; }

        public int Min { get; }

        public int Inc { get; }

        public int Value { get; }
    }

    public class Samples : Integer
    {
        /// <summary>
        /// The uint arguments are cast without a check in the default unchecked context, so a value
        /// above int.MaxValue turns negative; 4294967295 becomes -1.
        /// </summary>
        public Samples(uint max, uint min, uint inc, uint value) : base((int)max, (int)min, (int)inc, (int)value) { }
    }

    public class Bands : Integer
    {
        public Bands(uint max, uint min, uint inc, uint value) : base((int)max, (int)min, (int)inc, (int)value) { }
    }

    /// <summary>
    /// A band window of the ROI whose Offset and Size each carry their own limits and step. It is
    /// not an IBaseParam, so it travels only inside BandROI.Zones.
    /// </summary>
    public class BandZone
    {
        public BandZone(int index, bool enable, Integer offset, Integer size)
        {
            Index = index;
            Enable = enable;
            Offset = offset;
            Size = size;
        }

        public int Index { get; }

        public bool Enable { get; }

        public Integer Offset { get; }

        public Integer Size { get; }
    }

    public class BandROI : IBaseParam
    {
        /// <summary>
        /// Keeps the given list itself, so later changes to that list show through Zones.
        /// </summary>
        public BandROI(List<BandZone> zones)
        {
            Zones = zones;
        }

        public List<BandZone> Zones { get; }
    }

    public abstract class RangeParam : IBaseParam
    {
        /// <summary>
        /// Stores the arguments as given, and nothing checks that Value lies between Min and Max.
        /// </summary>
        protected RangeParam(float min, float max, float value)
        {
            Min = min;
            Max = max;
            Value = value;
        }

        public float Min { get; }

        public float Max { get; }

        public float Value { get; }
    }

    public class AcquisitionFrameRate : RangeParam
    {
        public AcquisitionFrameRate(float min, float max, float value) : base(min, max, value) { }
    }

    public class ExposureTime : RangeParam
    {
        public ExposureTime(float min, float max, float value) : base(min, max, value) { }
    }

    public class Gain : RangeParam
    {
        public Gain(float min, float max, float value) : base(min, max, value) { }
    }

    public class DigitalShift : RangeParam
    {
        public DigitalShift(float min, float max, float value) : base(min, max, value) { }
    }

    /// <summary>
    /// Value is not checked against Values, so nothing here guarantees that the current choice is
    /// one of the listed ones.
    /// </summary>
    public abstract class ListParam<T> : IBaseParam
    {
        protected ListParam(List<T> values, T value)
        {
            Values = values;
            Value = value;
        }

        public List<T> Values { get; }

        public T Value { get; }
    }

    public class ExposureMode : ListParam<EnumExposureMode>
    {
        public ExposureMode(List<EnumExposureMode> values, EnumExposureMode value) : base(values, value) { }
    }

    public class PixelFormat : ListParam<EnumPixelFormat>
    {
        public PixelFormat(List<EnumPixelFormat> values, EnumPixelFormat value) : base(values, value) { }
    }

    public class SampleBinning : ListParam<EnumBinning>
    {
        public SampleBinning(List<EnumBinning> values, EnumBinning value) : base(values, value) { }
    }

    public class BandBinning : ListParam<EnumBinning>
    {
        public BandBinning(List<EnumBinning> values, EnumBinning value) : base(values, value) { }
    }

    public class TriggerActivation : ListParam<EnumTriggerActivation>
    {
        public TriggerActivation(List<EnumTriggerActivation> values, EnumTriggerActivation value) : base(values, value) { }
    }

    public class TriggerMode : ListParam<EnumTriggerMode>
    {
        public TriggerMode(List<EnumTriggerMode> values, EnumTriggerMode value) : base(values, value) { }
    }

    public class SampleDirection : ListParam<EnumDirection>
    {
        public SampleDirection(List<EnumDirection> values, EnumDirection value) : base(values, value) { }
    }

    public class BandDirection : ListParam<EnumDirection>
    {
        public BandDirection(List<EnumDirection> values, EnumDirection value) : base(values, value) { }
    }
}
