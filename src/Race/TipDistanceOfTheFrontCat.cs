/*
 * Shows the gap to the neighbouring car from the view's _carDistance. The text is refreshed every
 * fifth update rather than every frame, and it is hidden when the gap is large.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class TipDistanceOfTheFrontCat : IFirRacingItem
    {
        private FirRacingViewBase _view;

        private int _updateCounter;
        private Text _tipDistance;
        

        public TipDistanceOfTheFrontCat() { }
        public void init(FirRacingViewBase baseview) 
        {
            _view = baseview;
            initTransform();
        }

        private void initTransform() 
        {
            _tipDistance = _view._tipDistanceIfor;
            _tipDistance.text = "距离前车距0m";
        }

        private void refreshNumOfDistance ()
        {
            float distance = _view._carDistance;
            if (distance<0)
            {
                // The magnitude is used only for the visibility test; the sign still picks the
                // prefix below.
                distance *= -1;
            }
            // Gaps of 500 or more hide the text; for example, -123.6 passes and shows the second
            // prefix with 124m.
            if ( distance < 500f)
            {
                _tipDistance.gameObject.SetActive(true);
                // Positive distances use the first prefix; zero falls into the else branch.
                if (_view._carDistance > 0)
                {
                    _tipDistance.text = "落后<size=35><color=#FFD103FF>" + Mathf.Round( _view._carDistance ) + "m</color></size>";
                }
                else
                {
                    _tipDistance.text = "领先<size=35><color=#FFD103FF>" + Mathf.Round( _view._carDistance*-1 ) + "m</color></size>";
                }
            }
            else
            {
                _tipDistance.gameObject.SetActive(false);
            }
        }

        public void update(float dt)
        {
            // The counter starts at 0, so the first update refreshes; the counter is then set to 5
            // and decremented to 4, and the next refresh comes on the sixth call.
            if(_updateCounter<= 0)
            {
                refreshNumOfDistance();
                _updateCounter = 5;
            }
            _updateCounter--;
        }

        public void destroyObj() { }

        public void destroyEvent() { }
    }
}
