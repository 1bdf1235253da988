/*
 * Defines a protobuf-net message with ten required fields numbered 1 to 10. The names, types,
 * numbers and encodings match LoginLog in the LoginMsgResponse namespace, so bytes written from
 * either class decode into the other. The only differences are the contract name and the
 * namespace, and neither of them appears on the wire. Each property only stores its value, and
 * unknown fields go to the extension object.
 */
using ProtoBuf;

namespace Race
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LoginLogRequest")]
    public class LoginLogRequest : global::ProtoBuf.IExtensible
    {
        private string _machineId;
        /// <summary>
        /// The required flag makes protobuf-net write field 1 even when it holds its default value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId
        {
            get { return _machineId; }
            set { _machineId = value; }
        }
        private int _mark;
        /// <summary>
        /// Written as a varint; negative values use ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mark", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mark
        {
            get { return _mark; }
            set { _mark = value; }
        }
        private int _channelId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"channelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int channelId
        {
            get { return _channelId; }
            set { _channelId = value; }
        }
        private string _mobileType;
        /// <summary>
        /// Fields 4 and 7 are separate strings; nothing in the class ties one to the other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"mobileType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mobileType
        {
            get { return _mobileType; }
            set { _mobileType = value; }
        }
        private string _loginTime;
        /// <summary>
        /// Both time fields are text, so the sender chooses the format and nothing here parses it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"loginTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string loginTime
        {
            get { return _loginTime; }
            set { _loginTime = value; }
        }
        private string _writeTime;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"writeTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string writeTime
        {
            get { return _writeTime; }
            set { _writeTime = value; }
        }
        private string _mobileBrandType;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"mobileBrandType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mobileBrandType
        {
            get { return _mobileBrandType; }
            set { _mobileBrandType = value; }
        }
        private string _mobileNum;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"mobileNum", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mobileNum
        {
            get { return _mobileNum; }
            set { _mobileNum = value; }
        }
        private string _appVersion;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"appVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string appVersion
        {
            get { return _appVersion; }
            set { _appVersion = value; }
        }
        private string _expParam;
        /// <summary>
        /// Changing any number or encoding here also breaks the matching layout with LoginLog.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"expParam", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string expParam
        {
            get { return _expParam; }
            set { _expParam = value; }
        }
        /// <summary>
        /// Holds fields numbered above 10, or any other unknown number, so they are not lost when
        /// the message is re-serialized.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
