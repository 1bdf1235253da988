/*
 * Reward claim (AWARD_CONFIRM): the request names the reward; the reply's status is 0 when the
 * claim was accepted.
 */
using ProtoBuf;

namespace Race
{
    /// <summary>
    /// Wire message for the claim. protobuf-net matches each property by its ProtoMember number, so
    /// only those numbers, not the property names or Name texts, must agree with the peer's schema.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RewardConfirmReq")]
    public class RewardConfirmReq : global::ProtoBuf.IExtensible {
        private string _machineId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId {
            get { return _machineId; }
            set { _machineId = value; }
        }
        private int _playerId;
        /// <summary>
        /// TwosComplement writes a plain varint: an id from 0 to 127 takes one byte, while a
        /// negative id such as -1 takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId {
            get { return _playerId; }
            set { _playerId = value; }
        }
        private int _rewardId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"rewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rewardId {
            get { return _rewardId; }
            set { _rewardId = value; }
        }
        /// <summary>
        /// Holds any fields the peer sends under numbers this class does not declare, so they are
        /// kept instead of dropped; GetExtensionObject only creates it when createIfMissing is
        /// true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RewardConfirmRes")]
    public class RewardConfirmRes : global::ProtoBuf.IExtensible {
        private int _status;
        /// <summary>
        /// IsRequired makes protobuf-net write status even when it is 0, the accepted value,
        /// instead of leaving a default value out.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status {
            get { return _status; }
            set { _status = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
