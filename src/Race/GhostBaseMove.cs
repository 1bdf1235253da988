/*
 * Moves a car by replaying a GhostRecord instead of simulating physics. Driving, drift and
 * blue-fire hooks are left empty. moveForward picks the interpolated sample for the car's current
 * time, and updateDirection copies its pose onto the body and static part. returnCurrentState
 * reads that sample, so it needs moveForward to have run at least once.
 */
using Race;
using UnityEngine;

namespace Race
{
    public class GhostBaseMove : CarMoveBase
    {

        /// <summary>
        /// Set through setGhostRecord, which gives this mover the car's own record object.
        /// </summary>
        protected GhostRecord _record;
        protected int ghost_index;
        protected GhostData cur_data;

        public GhostBaseMove(Transform static_part, CarBase car) : base(static_part, car)
        {

        }

        public override void move(Vector3 ds, float dt)
        {
        }

        public override void startDrift()
        {
        }

        public override float stopDrift()
        {
            return 0f;
        }

        public void setGhostRecord(ref GhostRecord record)
        {
            _record = record;
        }

        public override void fixedUpate(float dt)
        {
            base.fixedUpate(dt);
        }

        public ulong returnCurrentState()
        {
            return cur_data._carState;
        }

        protected override void moveForward(float dt)
        {
            // LerpTo moves the record's cursor forward and interpolates between the two samples
            // around the car time.
            cur_data = _record.LerpTo(_car.getTime());
            if (cur_data == null)
                cur_data = _record.GetGhostAt(_record.GetDataCount());
        }

        protected override void updateDirection(float dt)
        {
            // Nothing is applied until a record has been set.
            if (_record == null)
                return;
            _body.position = cur_data._position;
            _body.eulerAngles = cur_data._carRotation;
            // Suspension rotation goes on the static part as a local rotation, while the car
            // rotation goes on the body in world space.
            _static.localEulerAngles = cur_data._susRotation;

        }
        protected override void updateBlueFire(float dt)
        {

        }
    }
}
