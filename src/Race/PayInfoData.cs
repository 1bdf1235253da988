/*
 * Describes one purchasable product by id, price, name, description and prop text;
 * platform-specific subclasses add store identifiers.
 */
using UnityEngine;

namespace Race
{
    public class PayInfoData
    {
        public PayConstant.ProductId _id { get; set; }

        public float _price { get; set; }

        public string _name { get; set; }

        public string _desc { get; set; }

        public string _propInfo { get; set; }

        public PayInfoData() { }


    }
}
