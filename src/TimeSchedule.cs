/*
 * Describes a schedule as a protobuf message with seven optional fields (two flags and five
 * integers) plus an extension slot for undeclared fields. Each field initializer matches its
 * DefaultValue. A field equal to its default is not written, and a field absent on read keeps its
 * initializer, so changing one without the other alters values after a round trip.
 */
using System;

//ProtoBuf
using ProtoBuf;
using System.ComponentModel;

namespace GalriVo.Inverse
{
    [Serializable]
    [ProtoContract(Name = "TimeSchedule")]
    public class TimeSchedule : IExtensible
    {
        /// <summary>
        /// enabled starts true, so a message that omits field 1 reads back as enabled.
        /// </summary>
        private bool _enabled = true;
        [ProtoMember(1, IsRequired = false, Name = "enabled", DataFormat = DataFormat.Default)]
        [DefaultValue(true)]
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        private bool _timeEnabled;
        [ProtoMember(2, IsRequired = false, Name = "timeEnabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool timeEnabled
        {
            get { return _timeEnabled; }
            set { _timeEnabled = value; }
        }

        /// <summary>
        /// TwosComplement writes a plain varint: small non-negative values take one or two bytes,
        /// but any negative value takes ten.
        /// </summary>
        private int _startTime;
        [ProtoMember(3, IsRequired = false, Name = "startTime", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(0)]
        public int startTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        private int _duration = 3600;
        [ProtoMember(4, IsRequired = false, Name = "duration", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(3600)]
        public int duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        private int _repeatInterval = 1;
        [ProtoMember(5, IsRequired = false, Name = "repeatInterval", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(1)]
        public int repeatInterval
        {
            get { return _repeatInterval; }
            set { _repeatInterval = value; }
        }

        private int _repeatCount = 1;
        [ProtoMember(6, IsRequired = false, Name = "repeatCount", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(1)]
        public int repeatCount
        {
            get { return _repeatCount; }
            set { _repeatCount = value; }
        }

        private int _rangeValueMode = 1;
        [ProtoMember(7, IsRequired = false, Name = "rangeValueMode", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(1)]
        public int rangeValueMode
        {
            get { return _rangeValueMode; }
            set { _rangeValueMode = value; }
        }
        /// <summary>
        /// Created by GetExtensionObject only when createIfMissing is true, it holds fields read
        /// from the wire that this class does not declare so they are written back out.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
