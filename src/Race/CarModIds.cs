/*
 * Stores six short mod ids for a car, with a field-by-field copy and a partial equality check.
 */
namespace Race {
    public class CarModIds
    {
        public CarModIds() { }
        public short _carShell { get; set; }
        public short _carWheel { get; set; }
        public short _carSpoiler { get; set; }
        public short _carEmpennage { get; set; }
        public short _carAirport { get; set; }
        public short _carAirModel { get; set; }

        /// <summary>
        /// Returns a new instance with all six ids copied, so later edits to either object do not
        /// affect the other.
        /// </summary>
        public CarModIds cloneSelf()
        {
            CarModIds ids = new CarModIds();
            ids._carAirport = this._carAirport;
            ids._carShell = this._carShell;
            ids._carSpoiler = this._carSpoiler;
            ids._carWheel = this._carWheel;
            ids._carEmpennage = this._carEmpennage;
            ids._carAirModel = this._carAirModel;

            return ids;
        }

        /// <summary>
        /// Compares only wheel, airport, air model and empennage, so two sets that differ only in
        /// shell or spoiler count as equal; a null argument throws NullReferenceException.
        /// </summary>
        public bool isEqual(CarModIds ids)
        {
            if (this._carWheel == ids._carWheel && this._carAirport == ids._carAirport && this._carAirModel == ids._carAirModel && this._carEmpennage == ids._carEmpennage)
            {
                return true;
            }
            return false;
        }
    }
}
