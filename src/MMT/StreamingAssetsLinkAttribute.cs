/*
 * Attribute that tags a serialized field with the type it may reference and a display label, kept
 * as read-only properties for a custom inspector drawer to read.
 */
using UnityEngine; // required for reference to PropertyAttribute class
using System; // required for use of the Type type...

namespace MMT
{
    public class StreamingAssetsLinkAttribute : PropertyAttribute
    {
        public StreamingAssetsLinkAttribute(System.Type a_type, string a_label)
        {
            LinkType = a_type;
            Label = a_label;
        }
        public System.Type LinkType { get; private set; } // specifies the type that the field is able to reference
        public string Label { get; private set; } // name for the inspected property
    }
}
