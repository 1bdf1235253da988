/*
 * Defines a protobuf-net message with three required string fields, numbered 1 to 3. The
 * properties just store values, and unknown wire fields are kept in the extension object.
 */
using ProtoBuf;

namespace Race
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CommonResponse")]
    public class CommonResponse : global::ProtoBuf.IExtensible {
        private string _url;
        /// <summary>
        /// All three fields are required strings, so protobuf-net writes each of them even when it
        /// holds its default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }
        private string _code;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _message;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }
        /// <summary>
        /// Keeps wire fields that match none of the three numbers, so re-serializing does not drop
        /// them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Allocates the extension store only when protobuf-net passes createIfMissing as true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
