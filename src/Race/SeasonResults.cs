/*
 * Defines the protobuf-net message for season results: a list of per-player entries, the season's
 * start and end times, and optional contact and reward-period strings. Each ProtoMember number is
 * the field tag written on the wire, so changing one breaks reading data written with the old tag.
 * Fields with unknown tags are kept in the extension object, so they survive a read followed by a
 * write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, NS1591, NS1591

namespace Race
{
    [global::ProtoBuf.ProtoContract(Name=@"SeasonResults")]
    [global::System.Serializable]
    public class SeasonResults : global::ProtoBuf.IExtensible
    {
        public SeasonResults() {}
        /// <summary>
        /// The list is created once and has no setter, so it is never null on a new object, and
        /// protobuf-net fills it by adding items when reading.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Race.SeasonResults.SeasonResultsItem> _seasonLists = new global::System.Collections.Generic.List<Race.SeasonResults.SeasonResultsItem>();
        [global::ProtoBuf.ProtoMember(1, Name=@"seasonLists", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Race.SeasonResults.SeasonResultsItem> seasonLists
        {get { return _seasonLists; }}
        
        private string _startTime;
        /// <summary>
        /// IsRequired makes protobuf-net write startTime even when it is empty; unlike the optional
        /// strings below, it starts as null, not empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"startTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string startTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        private string _endTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
        private string _contactInfo = string.Empty;
        /// <summary>
        /// DefaultValue("") matches the field initialiser, so an empty value is left out when
        /// writing and a missing field reads back as empty; empty and absent look the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"contactInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string contactInfo
        {
            get { return _contactInfo; }
            set { _contactInfo = value; }
        }
        private string _startRewardTime = string.Empty;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"startRewardTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string startRewardTime
        {
            get { return _startRewardTime; }
            set { _startRewardTime = value; }
        }
        private string _endRewardTime = string.Empty;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"endRewardTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string endRewardTime
        {
            get { return _endRewardTime; }
            set { _endRewardTime = value; }
        }
        /// <summary>
        /// Holds fields whose tags this class does not declare; GetExtensionObject creates it only
        /// when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::ProtoBuf.ProtoContract(Name = @"SeasonResultsItem")]
        [global::System.Serializable]
        public class SeasonResultsItem : global::ProtoBuf.IExtensible
        {
            public SeasonResultsItem() { }
            private string _machineId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string machineId
            {
                get { return _machineId; }
                set { _machineId = value;}
            }
            private int _playerId;
            /// <summary>
            /// TwosComplement writes the int as a plain varint, so a negative playerId takes ten
            /// bytes on the wire, while a value such as 300 takes two.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int playerId
            {
                get { return _playerId; }
                set { _playerId = value;}
            }
            private string _nickName;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"nickName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string nickName
            {
                get { return _nickName; }
                set { _nickName = value;}
            }
            private string _items;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string items
            {
                get { return _items; }
                set { _items = value;}
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}

#pragma warning restore CS1591, CS0612, NS1591, NS1591
