/*
 * Marquee reply (MARQUEE): a list of notices, each with a MarqueeType number, a player name and a
 * number (a car id or a grade) written as strings.
 */
using ProtoBuf;

namespace Race
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"NoticeMsgRes")]
    public class NoticeMsgRes : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Starts as an empty list, so a reply that carries no notices still gives callers a list
        /// to loop over; the setter can replace it.
        /// </summary>
        private global::System.Collections.Generic.List<Race.NoticeMsgRes.NoticeMsgItem> _msgItem = new global::System.Collections.Generic.List<Race.NoticeMsgRes.NoticeMsgItem>();
        /// <summary>
        /// Field 1 repeats: each element is one embedded NoticeMsgItem, kept in the order received.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"msgItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Race.NoticeMsgRes.NoticeMsgItem> msgItem {
            get { return _msgItem; }
            set { _msgItem = value; }
        }
        /// <summary>
        /// Holds any fields this contract does not declare, so they are kept rather than lost when
        /// the message is read.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// protobuf-net calls this and creates the store only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"NoticeMsgItem")]
        public class NoticeMsgItem : global::ProtoBuf.IExtensible {
            private string _type;
            /// <summary>
            /// Fields 1 to 3 are all marked required. On the wire they are known by number, so
            /// renaming a property leaves the format unchanged.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string type {
                get { return _type; }
                set { _type = value; }
            }
            private string _palyerName;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"palyerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string palyerName {
                get { return _palyerName; }
                set { _palyerName = value; }
            }
            private string _desc;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string desc {
                get { return _desc; }
                set { _desc = value; }
            }
            /// <summary>
            /// Same unknown-field store as the outer message, kept separately for each item.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
