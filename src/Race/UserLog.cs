/*
 * Defines the protobuf-net message for one user log record: four required fields for the channel,
 * mobile type, message and machine, followed by optional ints and strings. Optional fields carry
 * default values, so a zero int or an empty string is left out when writing and restored from the
 * default when reading. Tags 1 to 15 take a one-byte key on the wire, and tags 16 to 18 take two.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, NS1591, NS1591

namespace Race
{
    [global::ProtoBuf.ProtoContract(Name=@"UserLog")]
    [global::System.Serializable]
    public class UserLog : global::ProtoBuf.IExtensible
    {
        public UserLog() {}
        
        private int _channelId;
        /// <summary>
        /// Required ints are written even when zero, so a channelId of 0 still appears on the wire,
        /// unlike the optional ints from tag 5 on.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"channelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int channelId
        {
            get { return _channelId; }
            set { _channelId = value; }
        }
        private string _mobileType;
        /// <summary>
        /// mobileType and machineId are required strings with no initialiser, so a new UserLog
        /// holds null in both until they are set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"mobileType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mobileType
        {
            get { return _mobileType; }
            set { _mobileType = value; }
        }
        private int _messageId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"messageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int messageId
        {
            get { return _messageId; }
            set { _messageId = value; }
        }
        private string _machineId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId
        {
            get { return _machineId; }
            set { _machineId = value; }
        }
        /// <summary>
        /// Worked example: hurdle = 0 matches DefaultValue and is omitted, while hurdle = 3 is
        /// written as key byte 40, which is tag 5 shifted left three bits with wire type 0,
        /// followed by value byte 3.
        /// </summary>
        private int _hurdle = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"hurdle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int hurdle
        {
            get { return _hurdle; }
            set { _hurdle = value; }
        }
        /// <summary>
        /// Zero is both the default and a possible real value, so a reader cannot tell a nowDiamond
        /// of 0 from one that was never sent.
        /// </summary>
        private int _nowDiamond = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"nowDiamond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int nowDiamond
        {
            get { return _nowDiamond; }
            set { _nowDiamond = value; }
        }
        private int _carId = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"carId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int carId
        {
            get { return _carId; }
            set { _carId = value; }
        }
        private int _carLv = default(int);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"carLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int carLv
        {
            get { return _carLv; }
            set { _carLv = value; }
        }
        private int _drivenLv = default(int);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"drivenLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int drivenLv
        {
            get { return _drivenLv; }
            set { _drivenLv = value; }
        }
        private int _star = default(int);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int star
        {
            get { return _star; }
            set { _star = value; }
        }
        private int _pr = default(int);
        /// <summary>
        /// Name labels the field only in a schema; the binary wire carries just tag 11.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"pr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int pr
        {
            get { return _pr; }
            set { _pr = value; }
        }
        private int _curResult = default(int);
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"curResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int curResult
        {
            get { return _curResult; }
            set { _curResult = value; }
        }
        private int _tryNum = default(int);
        /// <summary>
        /// TwosComplement on these ints means that a negative value, such as a negative tryNum,
        /// costs ten bytes instead of one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"tryNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tryNum
        {
            get { return _tryNum; }
            set { _tryNum = value; }
        }
        private string _expParam = string.Empty;
        /// <summary>
        /// The string fields from tag 14 on start as empty, matching DefaultValue(""), so an unset
        /// one is skipped when writing and a missing one reads back as empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"expParam", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string expParam
        {
            get { return _expParam; }
            set { _expParam = value; }
        }
        private string _logTime = string.Empty;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"logTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string logTime
        {
            get { return _logTime; }
            set { _logTime = value; }
        }
        private string _partsId = string.Empty;
        /// <summary>
        /// From tag 16 on, the key needs two bytes: tag 16 with wire type 2 gives (16 &lt;&lt; 3) |
        /// 2 = 130, which is above the one-byte limit of 127.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"partsId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string partsId
        {
            get { return _partsId; }
            set { _partsId = value; }
        }
        private string _havePartsId = string.Empty;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"havePartsId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string havePartsId
        {
            get { return _havePartsId; }
            set { _havePartsId = value; }
        }
        private string _appVersion = string.Empty;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"appVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string appVersion
        {
            get { return _appVersion; }
            set { _appVersion = value; }
        }
        /// <summary>
        /// Keeps fields whose tags are not declared here, so extra fields in incoming data are not
        /// lost when the record is read and written again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}

#pragma warning restore CS1591, CS0612, NS1591, NS1591
