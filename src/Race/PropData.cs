/*
 * Describes one prop type by its enum id and int id, name, two icon names and a reference id.
 */
namespace Race
{
    public class PropData
    {
        public UserConstant.PropType _id;

        public int _idInt { get; set; }

        public string _name { get; set; }

        public string _icon { get; set; }

        public string _icon2 { get; set; }

        public int _refId { get; set; }

        public PropData()
        {

        }
    }
}
