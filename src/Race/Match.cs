/*
 * Counts down five seconds from start. Once isMatchShow has revealed the PopView/Match object
 * under the rank view, update loads the race scene when the countdown is below zero. _manyPeople
 * must be set before start, because start looks up that object.
 */
namespace Race
{
    using UnityEngine;

    public class Match
    {
        private float _waitTime;
        private bool _isMatchShow;
        private bool _isChanged;
        public ManyPeopleRankView _manyPeople;
        public Transform _match;

        public Match()
        {
        }

        public void start()
        {
            this._isMatchShow = false;
            this._isChanged = false;
            this._match = this._manyPeople._viewObj.Find("PopView/Match");
            this._waitTime = 5f;
        }

        public void update()
        {
            this._waitTime -= Time.deltaTime;
            // Both conditions are required: running out of time alone loads nothing until
            // isMatchShow has set _isChanged.
            if ((this._waitTime < 0f) && this._isChanged)
            {
                this.toMatchView();
            }
        }

        public void isMatchShow()
        {
            this._isMatchShow = true;
            this._match.gameObject.SetActive(this._isMatchShow);
            this._isChanged = true;
        }

        public void close()
        {
            this._isMatchShow = false;
            this._match.gameObject.SetActive(this._isMatchShow);
        }

        private void toMatchView()
        {
            MonoSingleton<SceneManager>.Instance.LoadScene(SceneType.RACESCENE, false);
        }
    }
}
