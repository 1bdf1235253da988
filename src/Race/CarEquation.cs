/*
 * Lets a set of equation constants be tuned live from the Inspector and broadcasts them on every
 * change. Start copies each public underscore field into a private twin. Update compares all pairs
 * each frame, and on any difference it refreshes the twins, packs the public values into a
 * CarEquationData and posts it through NotificationCenter as message 407. Since Start seeds every
 * twin, nothing is posted until a value is actually edited.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 给factor用的方程
    /// </summary>
    public class CarEquation : MonoBehaviour
    {
        /// <summary>
        /// Private twins holding the values last posted or seeded; they exist only to detect edits.
        /// </summary>
        private float const120;
        private float const0005;
        private float const01;
        private float const150;
        private float const0002;
        private float collisionStrength;
        private float collisionStrengthAttenuation;
        private float const100;
        private float const150Old;
        private float dirRadio;
        private float constOpa6;
        private float constOpa1600;
        private float const2;
        private float const3;


        /// <summary>
        /// Inspector-facing values. Their defaults are what a newly added component starts with and
        /// what Start seeds into the twins.
        /// </summary>
        public float _const120 = 120f;
        public float _const0005 = 0.005f;
        public float _const01 = 0.1f;
        public float _const150 = 150f;
        public float _const0002 = 0.0022f;
        public float _collisionStrength= 2f;
        public float _collisionStrengthAttenuation= 0.9f;
        public float _const100= 100f;
        public float _const150Old= 150f;
        public float _dirRadio= 0.9f;
        public float _constOpa6= 3.5f;
        public float _constOpa1600= 3050;
        public float _const2 = 5f;
        public float _const3 = 2f;

    	// Use this for initialization
    	void Start () {
            // Copying all fourteen values here means the first Update finds no difference and
            // posts nothing.
            const120 =  _const120;
            const0005 = _const0005;
            const01 = _const01;
            const150 = _const150;
            const0002 = _const0002;
            const100 = _const100;
            collisionStrength = _collisionStrength;
            collisionStrengthAttenuation = _collisionStrengthAttenuation;
            const150Old = _const150Old;
            dirRadio = _dirRadio;
            constOpa6 = _constOpa6;
            constOpa1600 = _constOpa1600;
            const2 = _const2;
            const3 = _const3;
    	}
    	
    	// Update is called once per frame
    	void Update () {
            // Called every frame, so an edit is picked up on the next frame after it is made.
            updateEqiation();
    	}

        private void updateEqiation()
        {
            // Any single mismatch among the fourteen pairs makes result false. Float == is exact,
            // so changing _dirRadio from 0.9 to 0.90001 counts as an edit.
            bool result = true && _const120 == const120
                              && _const0005 == const0005
                              && _const01 == const01
                              && _const150 == const150
                              && _const0002 == const0002
                              && _const100 == const100
                              && _collisionStrength == collisionStrength
                              && _collisionStrengthAttenuation == collisionStrengthAttenuation
                              && _const150Old == const150Old
                              && _dirRadio == dirRadio
                              && _constOpa6 == constOpa6
                              && _constOpa1600 == constOpa1600
                              && _const2 == const2
                              && _const3 == const3;

            // Refreshing the twins before posting keeps each edit to a single 407 message rather
            // than one per frame.
            if (!result)
            {
                /// 拷贝数据
                const120 = _const120 ;
                const0005 = _const0005;
                const01 = _const01 ;
                const150 = _const150 ;
                const0002 = _const0002 ;
                const100 = _const100;
                collisionStrength = _collisionStrength ;
                collisionStrengthAttenuation = _collisionStrengthAttenuation;
                const150Old = _const150Old ;
                dirRadio = _dirRadio;
                constOpa6 = _constOpa6;
                constOpa1600 = _constOpa1600 ;
                const2 = _const2 ;
                const3 = _const3 ;
                // A new CarEquationData is filled with every value, edited or not, so receivers
                // always get the full set.
                CarEquationData _data = new CarEquationData();
                _data._const120 = _const120;
                _data._const0005 = _const0005;
                _data._const01 = _const01;
                _data._const150 = _const150;
                _data._const0002 = _const0002;
                _data._collisionStrength = _collisionStrength;
                _data._collisionStrengthAttenuation = _collisionStrengthAttenuation;
                _data._const100 = _const100;
                _data._const150Old = _const150Old;
                _data._dirRadio = _dirRadio;
                _data._constOpa6 = _constOpa6;
                _data._constOpa1600 = _constOpa1600;
                _data._const2 = _const2;
                _data._const3 = _const3;

                // Message 407 is the only output of this component.
                NotificationCenter.getInstance().postMessage(407, _data);
            }
        }
    }
}
