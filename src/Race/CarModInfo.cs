/*
 * Holds twelve string properties for a car's mods, six plain and six with an H suffix, plus a copy
 * method.
 */
using UnityEngine;

namespace Race {
    public class CarModInfo
    {
        public CarModInfo() { }
        public string _carShell { get; set; }
        public string _carWheel { get; set; }
        public string _carSpoiler { get; set; }
        public string _carEmpennage { get; set; }
        public string _carAirport { get; set; }
        public string _carAirModel { get; set; }

        public string _carShellH { get; set; }
        public string _carWheelH { get; set; }
        public string _carSpoilerH { get; set; }
        public string _carEmpennageH { get; set; }
        public string _carAirportH { get; set; }
        public string _carAirModelH { get; set; }

        /// <summary>
        /// Copies all twelve references into a fresh object; strings are immutable, so reassigning
        /// a property on the copy leaves the source unchanged. Nothing is checked, so null values
        /// are carried over as null.
        /// </summary>
        public CarModInfo cloneSelf()
        {
            CarModInfo info = new CarModInfo();
            info._carAirport = this._carAirport;
            info._carShell = this._carShell;
            info._carSpoiler = this._carSpoiler;
            info._carWheel = this._carWheel;
            info._carEmpennage = this._carEmpennage;
            info._carAirModel = this._carAirModel;

            info._carShellH = this._carShellH;
            info._carWheelH = this._carWheelH;
            info._carSpoilerH = this._carSpoilerH;
            info._carEmpennageH = this._carEmpennageH;
            info._carAirportH = this._carAirportH;
            info._carAirModelH = this._carAirModelH;

            return info;
        }
    }
}
