/*
 * Request for the last season's results (SEASON_RESULTS); the reply is SeasonResults.
 */
using ProtoBuf;

namespace Race
{
    /// <summary>
    /// Same fields and tag numbers as SeasonConfigReq, so equal values encode to equal bytes, and
    /// the payload alone cannot tell the two requests apart.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SeasonResultReq")]
    public class SeasonResultReq : global::ProtoBuf.IExtensible {
        private string _channelId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"channelId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string channelId {
            get { return _channelId; }
            set { _channelId = value; }
        }
        /// <summary>
        /// machineId is tag 2 here, as in SeasonConfigReq, but tag 1 in RewardReq and
        /// RewardConfirmReq.
        /// </summary>
        private string _machineId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId {
            get { return _machineId; }
            set { _machineId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
