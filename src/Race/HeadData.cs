/*
 * One avatar record: an id and two picture names, read from XD.
 */
using System.Xml.Serialization;
using Race;
using UnityEngine;
namespace Race
{
    public class HeadData
    {
        public short _id;
        public string _pictureName;
        public string _racePictureName;
    }
}
