/*
 * Season configuration (AWARD_SEASON): the reply gives the season id, its start and end times,
 * the award text and, when not empty, the ladder score the server holds for the player.
 */
using ProtoBuf;

namespace Race
{
    /// <summary>
    /// Request for the season configuration: the channel at tag 1 and the device at tag 2, both
    /// strings that are written even when empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SeasonConfigReq")]
    public class SeasonConfigReq : global::ProtoBuf.IExtensible {
        private string _channelId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"channelId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string channelId {
            get { return _channelId; }
            set { _channelId = value; }
        }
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

    /// <summary>
    /// Every one of the five fields is a string, so times and score arrive as text, and any parsing
    /// into dates or numbers is up to the reader.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SeasonConfigRes")]
    public class SeasonConfigRes : global::ProtoBuf.IExtensible {
        /// <summary>
        /// The season id is text here, while RewardMsgItem.season is an int, so comparing the two
        /// needs a conversion.
        /// </summary>
        private string _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string id {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Start and end times are free text; this contract fixes no format for them.
        /// </summary>
        private string _startTime;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"startTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string startTime {
            get { return _startTime; }
            set { _startTime = value; }
        }
        private string _endTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string endTime {
            get { return _endTime; }
            set { _endTime = value; }
        }
        private string _desc;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string desc {
            get { return _desc; }
            set { _desc = value; }
        }
        /// <summary>
        /// Required, so the field is present in every serialized reply even when it holds an empty
        /// string; a reader should test for empty before parsing it as a number.
        /// </summary>
        private string _integral;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"integral", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string integral {
            get { return _integral; }
            set { _integral = value; }
        }
        /// <summary>
        /// Keeps fields the server adds under new numbers, so a reply carrying them still decodes
        /// here.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
