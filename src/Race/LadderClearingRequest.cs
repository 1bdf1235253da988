/*
 * Declares five top-level protobuf-net messages, two of which contain nested item messages. One
 * message carries ten required player fields. Two messages carry only a machine id. The last two
 * hold repeated lists of nested items, and those items reuse the same ten fields with the same
 * numbers plus a rank at number 11. Because the numbers line up, the bytes of a ten-field message
 * parse as an item with rank left at 0. Each class is plain storage: its getters and setters only
 * move values, and unknown fields go to a per-instance extension object.
 */
using System.Collections.Generic;
using ProtoBuf;
namespace Race {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LadderClearingRequest")]
    public class LadderClearingRequest : global::ProtoBuf.IExtensible {
        private string _machineId;
        /// <summary>
        /// Field numbers 1 to 10 here match those in LadderSelectListItem and LadderTopListItem, so
        /// renumbering one class splits the shared layout.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string machineId {
            get { return _machineId; }
            set { _machineId = value; }
        }
        private int _portrait;
        /// <summary>
        /// This int and the ones that follow use varint encoding; a negative value costs ten bytes
        /// on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"portrait", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int portrait {
            get { return _portrait; }
            set { _portrait = value; }
        }
        private int _grading;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"grading", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int grading {
            get { return _grading; }
            set { _grading = value; }
        }
        private int _integral;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"integral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int integral {
            get { return _integral; }
            set { _integral = value; }
        }
        private int _licence;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"licence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int licence {
            get { return _licence; }
            set { _licence = value; }
        }
        private int _prValue;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"prValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prValue {
            get { return _prValue; }
            set { _prValue = value; }
        }
        private int _level;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int level {
            get { return _level; }
            set { _level = value; }
        }
        private string _carStatus;
        /// <summary>
        /// Unlike its int neighbours, this field is a string, so any structure inside it is up to
        /// the code that fills it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"carStatus", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string carStatus {
            get { return _carStatus; }
            set { _carStatus = value; }
        }
        private int _status;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status {
            get { return _status; }
            set { _status = value; }
        }
        private string _nikeName;
        /// <summary>
        /// Written as a required string; protobuf-net emits it even when it holds its default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"nikeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nikeName {
            get { return _nikeName; }
            set { _nikeName = value; }
        }
        /// <summary>
        /// Holds fields with numbers this class does not declare, created on demand through
        /// GetExtensionObject.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Carries only field 1, a machine id, and has no other payload.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LadderSelect")]
    public class LadderSelect : global::ProtoBuf.IExtensible {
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
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LadderSelectList")]
    public class LadderSelectList : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Each nested item is a separate message with its own numbering; its field 1 is unrelated
        /// to field 1 of the outer list.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LadderSelectListItem")]
        public class LadderSelectListItem : global::ProtoBuf.IExtensible {
            private string _machineId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string machineId {
                get { return _machineId; }
                set { _machineId = value; }
            }
            private int _portrait;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"portrait", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int portrait {
                get { return _portrait; }
                set { _portrait = value; }
            }
            private int _grading;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"grading", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int grading {
                get { return _grading; }
                set { _grading = value; }
            }
            private int _integral;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"integral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int integral {
                get { return _integral; }
                set { _integral = value; }
            }
            private int _licence;
            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"licence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int licence {
                get { return _licence; }
                set { _licence = value; }
            }
            private int _prValue;
            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"prValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int prValue {
                get { return _prValue; }
                set { _prValue = value; }
            }
            private int _level;
            [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int level {
                get { return _level; }
                set { _level = value; }
            }
            private string _carStatus;
            [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"carStatus", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string carStatus {
                get { return _carStatus; }
                set { _carStatus = value; }
            }
            private int _status;
            [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status {
                get { return _status; }
                set { _status = value; }
            }
            private string _nikeName;
            [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"nikeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string nikeName {
                get { return _nikeName; }
                set { _nikeName = value; }
            }
            private int _rank;
            /// <summary>
            /// Rank is the one field beyond the shared ten; when it is missing from the data it
            /// stays at the int default of 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rank {
                get { return _rank; }
                set { _rank = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Starts as an empty list, so a new instance serializes zero entries instead of failing on
        /// null, and protobuf-net adds decoded items to this existing list.
        /// </summary>
        private System.Collections.Generic.List<LadderSelectListItem> _selectLists = new System.Collections.Generic.List<LadderSelectListItem>();
        /// <summary>
        /// A repeated field without IsRequired; DataFormat.Default writes each item as a
        /// length-prefixed sub-message under tag 1, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"selectLists", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<LadderSelectListItem> selectLists
        {
            get { return _selectLists; }
            set { _selectLists = value; }
        }

        private int _integral;
        /// <summary>
        /// Number 2 here belongs to the outer message and sits beside the list; it is not a member
        /// of the items.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"integral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int integral
        {
            get { return _integral; }
            set { _integral = value; }
        }
        /// <summary>
        /// Keeps outer-level unknown fields separate from those held by each nested item.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Has the same single-field shape as LadderSelect but a different contract name, so the two
    /// encode to identical bytes for the same machine id.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LadderTopListRequest")]
    public class LadderTopListRequest : global::ProtoBuf.IExtensible {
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
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LadderTopList")]
    public class LadderTopList : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Declares exactly the same eleven fields as LadderSelectListItem, so an encoded item of
        /// one type decodes as the other.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LadderTopListItem")]
        public class LadderTopListItem : global::ProtoBuf.IExtensible {
            private string _machineId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string machineId {
                get { return _machineId; }
                set { _machineId = value; }
            }
            private int _portrait;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"portrait", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int portrait {
                get { return _portrait; }
                set { _portrait = value; }
            }
            private int _grading;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"grading", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int grading {
                get { return _grading; }
                set { _grading = value; }
            }
            private int _integral;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"integral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int integral {
                get { return _integral; }
                set { _integral = value; }
            }
            private int _licence;
            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"licence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int licence {
                get { return _licence; }
                set { _licence = value; }
            }
            private int _prValue;
            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"prValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int prValue {
                get { return _prValue; }
                set { _prValue = value; }
            }
            private int _level;
            [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int level {
                get { return _level; }
                set { _level = value; }
            }
            private string _carStatus;
            [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"carStatus", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string carStatus {
                get { return _carStatus; }
                set { _carStatus = value; }
            }
            private int _status;
            [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status {
                get { return _status; }
                set { _status = value; }
            }
            private string _nikeName;
            [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"nikeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string nikeName {
                get { return _nikeName; }
                set { _nikeName = value; }
            }
            private int _rank;
            /// <summary>
            /// As in the other item type, rank sits at number 11, after the ten shared fields.
            /// </summary>
            [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rank {
                get { return _rank; }
                set { _rank = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Initialized empty for the same reason as selectLists; setting it to a new list replaces
        /// the whole collection.
        /// </summary>
        private System.Collections.Generic.List<LadderTopListItem> _topLists = new System.Collections.Generic.List<LadderTopListItem>();
        /// <summary>
        /// This is the only field in LadderTopList, so an empty list encodes to no bytes at all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"topLists", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<LadderTopListItem> topLists
        {
            get { return _topLists; }
            set { _topLists = value; }
        }

        /// <summary>
        /// Unknown fields found at the list level are kept here, apart from each item's own
        /// extension store.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
