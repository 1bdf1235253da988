/*
 * Player archive request (PLAYERS_ARCHIVE): the player's name, car status string, ladder grade and
 * score, licence level, portrait and PR value, keyed by the device id. channelId is the store
 * channel number as a string.
 */
using ProtoBuf;

namespace Race
{
    /// <summary>
    /// Every member is marked IsRequired, so protobuf-net writes it even when it holds its default:
    /// a grading of 0 still goes out as the key byte 0x20 followed by a zero byte. Fields are
    /// matched on the wire by their tag numbers, not by the property names, so the numbers must
    /// stay as they are.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerActiveRequest")]
    public class PlayerActiveRequest : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Tag 1 is length-delimited, so it goes out as key byte 0x0A, then a varint length, then
        /// the UTF-8 bytes of the string.
        /// </summary>
        private string _machineId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId {
            get { return _machineId; }
            set { _machineId = value; }
        }
        /// <summary>
        /// This channelId is a string under key 0x12, while RechargeOrderReq sends its channelId as
        /// an int varint.
        /// </summary>
        private string _channelId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"channelId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string channelId {
            get { return _channelId; }
            set { _channelId = value; }
        }
        private string _carStatus;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"carStatus", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string carStatus {
            get { return _carStatus; }
            set { _carStatus = value; }
        }
        /// <summary>
        /// TwosComplement writes the int as a plain varint: 0 to 127 take one byte, but any
        /// negative value, such as -1, takes ten bytes.
        /// </summary>
        private int _grading;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"grading", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int grading {
            get { return _grading; }
            set { _grading = value; }
        }
        private int _integral;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"integral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int integral {
            get { return _integral; }
            set { _integral = value; }
        }
        private int _level;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int level {
            get { return _level; }
            set { _level = value; }
        }
        private int _licence;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"licence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int licence {
            get { return _licence; }
            set { _licence = value; }
        }
        /// <summary>
        /// The Name only labels the field in a generated schema; on the wire it is tag 8, key 0x42.
        /// </summary>
        private string _nikeName;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"nikeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nikeName {
            get { return _nikeName; }
            set { _nikeName = value; }
        }
        private int _portrait;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"portrait", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int portrait {
            get { return _portrait; }
            set { _portrait = value; }
        }
        private int _prValue;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"prValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prValue {
            get { return _prValue; }
            set { _prValue = value; }
        }
        /// <summary>
        /// Tag 11 is a varint under key 0x58, the last field of this message.
        /// </summary>
        private int _status;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// Keeps the fields read from the wire whose tags this class does not declare, so they are
        /// written out again when the object is serialized.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Gives protobuf-net the extension store and creates it only when createIfMissing is true,
        /// so a message with no unknown fields leaves extensionObject null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
