/*
 * Declares two protobuf-net messages. The first carries a machine id at field 1 and a nickname at
 * field 2. The second carries only a code string at field 1. Both sets of fields are required
 * strings held in plain properties, and unknown wire fields are kept in per-instance extension
 * objects.
 */
using ProtoBuf;

namespace Race
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"NickNameRequest")]
    public class NickNameRequest : global::ProtoBuf.IExtensible {
        private string _machineId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId {
            get { return _machineId; }
            set { _machineId = value; }
        }
        private string _nickname;
        /// <summary>
        /// Required, so protobuf-net writes it even when it holds its default; nothing here limits
        /// its length or content.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname {
            get { return _nickname; }
            set { _nickname = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"NickNameResponse")]
    public class NickNameResponse : global::ProtoBuf.IExtensible {
        private string _code;
        /// <summary>
        /// The code travels as a string, not a number, so comparing it means comparing text.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code {
            get { return _code; }
            set { _code = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
