/*
 * Draws one ranking row from a LadderPlayer: rank from listId, name, integral, grade text and a
 * star display from the ladder business logic. Clicking the row's button sends event 30804 with
 * its player to the LADDER_TOP view, stores its listId in the scroll's _current and refreshes the
 * list. The selected row then draws with the yellow highlight and black text, while every other
 * row uses white text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopRankingListItem : ScrollViewItem<PopRankingListScroll, LadderPlayer, PopRankingListItem>
    {
        Text _rank;
        Text _name;
        Text _grade;
        Text _integral;
        Transform _bg;

        Transform _yellow;
        private PopRankingListScroll _currentView;

        Color Yellow=new Color();

        public PopRankingListItem(PopRankingListScroll currentView, ScrollViewBase<PopRankingListScroll, LadderPlayer, PopRankingListItem> ScrollViewBase, string path)
            : base(currentView, ScrollViewBase, path)
        {

            _rank=obj.transform.Find("Rank").GetComponent<Text>();
            _name=obj.transform.Find("Name").GetComponent<Text>();
            _grade=obj.transform.Find("Level").GetComponent<Text>();
            _integral=obj.transform.Find("Internal").GetComponent<Text>();
            _bg = obj.transform.Find("BG");

            _yellow = obj.transform.Find("Yellow");
            Button check= obj.transform.Find("Btn").GetComponent<Button>();
            _currentView = currentView;
            UIHelper.addListener(check, delegate()
            {
                ViewEvent _viewEvent = new ViewEvent(ViewConstant.ViewId.LADDER_TOP, 30804);
                _viewEvent._bundleData.PutObject(currentInfor);
                Singleton<EventCenter>.Instance.send(_viewEvent);
                // _current must be set before RefreshList so that each row's SetInfor sees the new
                // selection.
                currentView._current = listId;
                ScrollViewBase.RefreshList();
                AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
            });
        }

        protected override void SetInfor()
        {
            base.SetInfor();
            // listId is zero-based, so the first row shows rank 1.
            _rank.text = (listId + 1).ToString();
            if (listId%2==0)
            {
                _bg.gameObject.SetActive(false);
            }
            else
            {
                _bg.gameObject.SetActive(true);
            }

            _integral.text=currentInfor._integral.ToString();
            _grade.text = Singleton<BusinessManager>.Instance._ladderBiz.getGradeDesByInternal(currentInfor._integral);
            _name.text = currentInfor._name;
            // All four star children are hidden first so that none stay lit from earlier data.
            for (int i = 0; i < 4; i++)
            {
                obj.transform.Find(string.Format("Star/{0}",(i+1))).gameObject.SetActive(false);
            }

            int star= Singleton<BusinessManager>.Instance._ladderBiz.getStar(currentInfor._integral);
            if(star!=0)
            {
                // Lights stars from Star/1 upward; for example, star 2 shows Star/1 and Star/2.
                for (int i = 0; i < star; i++)
                {
                    obj.transform.Find(string.Format("Star/{0}",(i+1))).gameObject.SetActive(true);
                }
            }
            else
            {
                // A star count of 0 shows Star/4 alone.
                obj.transform.Find("Star/4").gameObject.SetActive(true);
            }

            // Compared with the scroll's _current, which refresh resets to 0, so the top row is
            // highlighted after each reload.
            if (listId==currentView._current)
            {
                _yellow.gameObject.SetActive(true);
                _integral.color=new Color(0,0,0);
                _grade.color = new Color(0, 0, 0);
                _name.color = new Color(0, 0, 0);
                _rank.color = new Color(0, 0, 0);
            }
            else
            {
                _yellow.gameObject.SetActive(false);
                _integral.color = new Color(1, 1, 1); ;
                _grade.color = new Color(1, 1, 1);
                _name.color = new Color(1, 1, 1);
                _rank.color = new Color(1, 1, 1);
            }
        }
    }
}
