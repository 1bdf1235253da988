/*
 * Defines a one-field protobuf-net message that holds a required machine id string at number 1.
 * Unknown wire fields are kept in its extension object.
 */
using ProtoBuf;

namespace Race
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"NoticeMsgReq")]
    public class NoticeMsgReq : global::ProtoBuf.IExtensible {
        private string _machineId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId {
            get { return _machineId; }
            set { _machineId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
