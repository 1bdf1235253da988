/*
 * Base state machine for item-use AI. The _call delegate holds the current step and loop runs it.
 * init sets start, and start moves to check. Subclasses call changePrepare to reach prepare, and a
 * successful use sets death, which clears _call so that checkEnd reports the behaviour as
 * finished. _curState mirrors this with IDLE, CHECK and PREPARE. The distance helpers compare
 * remaining distance with every car in the controller's list.
 */
using System.Collections.Generic;

namespace Race
{
    public class ItemBehaviour
    {
        public const int IDLE = 1;

        public const int CHECK = 2;

        public const int PREPARE = 3;

        protected float _minTime = 0f;

        public int _itemId;

        protected cycle _call;

        public ItemBase _item;

        protected RaceControllerBase _ctrl;

        protected CarBase _car;

        protected int _curState;

        protected List<CarBase> _carLs;

        /// <summary>
        /// Range in remaining-distance units for nearby-car checks. It is also the value the
        /// distance helpers return when no car qualifies.
        /// </summary>
        protected float _maxDistance = 150f;

        protected float _maxTime = 2f;

        protected float _checkCD = 5f;

        public delegate void cycle(float dt);

        public virtual void initAIData(AIData data)
        {
        }

        public void initCar(CarBase car, RaceControllerBase ctrl)
        {
            _car = car;
            _ctrl = ctrl;
            _carLs = _ctrl.getCars();
        }

        /// <summary>
        /// A null item leaves the behaviour unchanged, so it does not restart.
        /// </summary>
        public void init(ItemBase item)
        {
            if (item != null)
            {
                _item = item;
                _call = start;
                _curState = 1;
            }
        }

        public void loop(float dt)
        {
            if (_call != null)
            {
                _call(dt);
            }
        }

        public bool checkEnd()
        {
            bool result = false;
            if (_call == null)
            {
                result = true;
            }
            return result;
        }

        protected virtual void start(float dt)
        {
            _call = check;
            _curState = 2;
        }

        protected virtual void check(float dt)
        {
        }

        protected virtual void prepare(float dt)
        {
        }

        protected virtual void death(float dt)
        {
            _call = null;
        }

        public virtual void warning(WarningInfo info)
        {
        }

        /// <summary>
        /// If the car refuses the item, the state is kept and the calling step tries again on the
        /// next frame.
        /// </summary>
        public void use()
        {
            bool flag = _car.useItem(_item);
            if (flag)
            {
                _call = death;
                _curState = 1;
            }
        }

        public int getItemId()
        {
            return _itemId;
        }

        protected void changePrepare()
        {
            _curState = 3;
            _call = prepare;
        }

        /// <summary>
        /// A car ahead has less distance remaining, so a positive difference is the gap to it, and
        /// zero differences, such as the car compared with itself, are skipped. Example: own
        /// remaining 500, others 420 and 300, giving 80 and 200, so it returns 80; with no gap
        /// under 150 it returns 150.
        /// </summary>
        protected float getMinForward()
        {
            float num = _maxDistance;
            for (int i = 0; i < _carLs.Count; i++)
            {
                float num2 = _car.getRemainDistance() - _carLs[i].getRemainDistance();
                if (num2 > 0f && num > num2)
                {
                    num = num2;
                }
            }
            return num;
        }

        /// <summary>
        /// Mirror of getMinForward for cars behind, which have more distance remaining.
        /// </summary>
        protected float getMinBehind()
        {
            float num = _maxDistance;
            for (int i = 0; i < _carLs.Count; i++)
            {
                float num2 = _carLs[i].getRemainDistance() - _car.getRemainDistance();
                if (num2 > 0f && num > num2)
                {
                    num = num2;
                }
            }
            return num;
        }
    }
}
