/*
 * Mail check (AWARD_CHECK): the request names the device and player; the reply gives the
 * player id and the pending rewards, each with an id, a season, a text and its items as
 * "propType:count" pairs joined by '_'.
 */
using ProtoBuf;

namespace Race
{
    /// <summary>
    /// Request of the mail check. Here machineId is tag 1 and playerId is tag 2, while the season
    /// requests put machineId at tag 2; each message keeps its own numbering.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RewardReq")]
    public class RewardReq : global::ProtoBuf.IExtensible {
        private string _machineId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId {
            get { return _machineId; }
            set { _machineId = value; }
        }
        private int _playerId;
        /// <summary>
        /// Required, so the id is sent even when it is 0; as a two's-complement varint, a negative
        /// id would cost ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId {
            get { return _playerId; }
            set { _playerId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RewardRes")]
    public class RewardRes : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Tag 1 in this reply, unlike tag 2 in the request; numbers are per message, so the two do
        /// not clash.
        /// </summary>
        private int _playerId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId {
            get { return _playerId; }
            set { _playerId = value; }
        }
        /// <summary>
        /// Starts as an empty list, so a reply with no pending rewards reads as zero entries
        /// instead of null; protobuf-net adds each decoded entry to the list it finds here.
        /// </summary>
        private global::System.Collections.Generic.List<Race.RewardRes.RewardMsgItem> _msgItem = new global::System.Collections.Generic.List<Race.RewardRes.RewardMsgItem>();
        /// <summary>
        /// A repeated field with no IsRequired: each entry is written as its own tag-2 record, and
        /// an empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"msgItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Race.RewardRes.RewardMsgItem> msgItem {
            get { return _msgItem; }
            set { _msgItem = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// One pending reward, nested in the reply as its own message type; all four fields are
        /// required, so each serialized entry writes every one of them.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RewardMsgItem")]
        public class RewardMsgItem : global::ProtoBuf.IExtensible {
            private int _rewardId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"rewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rewardId {
                get { return _rewardId; }
                set { _rewardId = value; }
            }
            private int _season;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"season", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int season {
                get { return _season; }
                set { _season = value; }
            }
            /// <summary>
            /// Display text; protobuf-net writes strings as length-prefixed UTF-8.
            /// </summary>
            private string _desc;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string desc {
                get { return _desc; }
                set { _desc = value; }
            }
            private string _items;
            /// <summary>
            /// Kept as one string exactly as sent; splitting it into pairs is left to the code that
            /// reads the reply.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string items {
                get { return _items; }
                set { _items = value; }
            }
            /// <summary>
            /// Unknown fields of each entry are kept here, apart from the reply's own extension
            /// object.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
