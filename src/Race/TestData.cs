/*
 * Extends CarInfo with a lap count and a minimum radius that defaults to 1. Value equality
 * compares nine inherited performance fields. The hash uses only one of those fields, so objects
 * that are equal always hash alike.
 */
namespace Race {

    public class TestData : CarInfo {
        public int _lap;
        public float _min_radius = 1f;

        public override bool Equals(System.Object obj) {
            if (obj == null) {
                return false;
            }
            // Comparing exact runtime types means a subclass instance never equals a plain
            // TestData, even when its fields match.
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            TestData p = (TestData)obj;
            return (this._operationPerformance.Equals(p._operationPerformance))
                && (this._maxSpeed.Equals(p._maxSpeed))
                && (this._maxAcc.Equals(p._maxAcc))
                && (this._nosPerformance.Equals(p._nosPerformance))
                && (this._accRatio.Equals(p._accRatio))
                && (this._turnRatio.Equals(p._turnRatio))
                && (this._driftRatio.Equals(p._driftRatio))
                && (this._collisionRatio.Equals(p._collisionRatio))
                && (this._suspParam.Equals(p._suspParam));
        }
        //继承Equals后，重写GetHashCode方法：
        public override int GetHashCode() {
            // Only _operationPerformance feeds the hash, so unequal objects that share it land in
            // the same hash bucket.
            return _operationPerformance.GetHashCode();
        }
    }
}
