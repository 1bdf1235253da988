/*
 * Order request and reply for PAY_ORDER: the request names the product (payId is the ProductId
 * name), its price and the device; the reply carries the order id handed to the pay SDK.
 */
using ProtoBuf;

namespace Race
{
    /// <summary>
    /// There are sixteen fields, with tags 1 to 16 given in the alphabetical order of the names,
    /// and each one is written even when it holds 0 or is empty. A new field needs a tag that is
    /// not yet used, whatever its name is.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RechargeOrderReq")]
    public class RechargeOrderReq : global::ProtoBuf.IExtensible {
        private string _acDate;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"acDate", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string acDate {
            get { return _acDate; }
            set { _acDate = value; }
        }
        /// <summary>
        /// Goes out as a varint under key 0x10: 300 is sent as 0xAC 0x02, and a negative amount
        /// would take ten bytes.
        /// </summary>
        private int _amount;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int amount {
            get { return _amount; }
            set { _amount = value; }
        }
        private string _appVersion;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"appVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string appVersion {
            get { return _appVersion; }
            set { _appVersion = value; }
        }
        /// <summary>
        /// This channelId is an int varint under key 0x20, while PlayerActiveRequest carries its
        /// channelId as a string at tag 2.
        /// </summary>
        private int _channelId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"channelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int channelId {
            get { return _channelId; }
            set { _channelId = value; }
        }
        private string _channelOrder;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"channelOrder", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string channelOrder {
            get { return _channelOrder; }
            set { _channelOrder = value; }
        }
        private int _clusterId;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"clusterId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int clusterId {
            get { return _clusterId; }
            set { _clusterId = value; }
        }
        private string _feeName;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"feeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string feeName {
            get { return _feeName; }
            set { _feeName = value; }
        }
        private string _ip;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ip {
            get { return _ip; }
            set { _ip = value; }
        }
        private string _mac;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"mac", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mac {
            get { return _mac; }
            set { _mac = value; }
        }
        private string _machineId;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId {
            get { return _machineId; }
            set { _machineId = value; }
        }
        private string _md5Value;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"md5Value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string md5Value {
            get { return _md5Value; }
            set { _md5Value = value; }
        }
        private string _mobileType;
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"mobileType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mobileType {
            get { return _mobileType; }
            set { _mobileType = value; }
        }
        /// <summary>
        /// The request's orderId is tag 13, key 0x6A; the reply's orderId is tag 1 of
        /// RechargeOrderRes, because tags are numbered separately in each message.
        /// </summary>
        private string _orderId;
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"orderId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string orderId {
            get { return _orderId; }
            set { _orderId = value; }
        }
        /// <summary>
        /// Tag 14 is length-delimited: key 0x72, then a varint length, then the UTF-8 bytes of the
        /// name.
        /// </summary>
        private string _payId;
        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"payId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string payId {
            get { return _payId; }
            set { _payId = value; }
        }
        private string _playerId;
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string playerId {
            get { return _playerId; }
            set { _playerId = value; }
        }
        /// <summary>
        /// Tag 16 is the first tag whose key no longer fits in one byte: (16 &lt;&lt; 3) | 0 = 128,
        /// which is written as the varint 0x80 0x01.
        /// </summary>
        private int _status;
        [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// Holds the fields with undeclared tags, so they survive when an object is read and then
        /// written again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Creates the extension store lazily, only when protobuf-net asks for it with
        /// createIfMissing set.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Has a single field, a length-delimited string at tag 1 with key 0x0A; a reply that carries
    /// other tags is still read, and their data goes to extensionObject.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RechargeOrderRes")]
    public class RechargeOrderRes : global::ProtoBuf.IExtensible {
        private string _orderId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"orderId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string orderId {
            get { return _orderId; }
            set { _orderId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Works like the request's extension hook: the store is created only when createIfMissing
        /// is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
