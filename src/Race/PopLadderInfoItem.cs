/*
 * One row of the ladder award list, built from a prefab path by the scroll view. SetInfor fills it
 * from its LadderAwardInfo and its list position. Each row shows rank listId + 1, plus the name
 * and icon of the first reward. Only even positions get a background, and the top three ranks are
 * colored gold.
 */
namespace Race
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class PopLadderInfoItem : ScrollViewItem<PopLadderInfoScroll, LadderAwardInfo, PopLadderInfoItem>
    {
        private Text _rank;
        private Text _name;
        private Text _items;
        private Image _image;
        private GameObject _bg;
        private PopLadderInfoScroll _currentView;

        public PopLadderInfoItem(PopLadderInfoScroll currentView, ScrollViewBase<PopLadderInfoScroll, LadderAwardInfo, PopLadderInfoItem> ScrollViewBase, string path) : base(currentView, ScrollViewBase,path)
        {
            this._currentView = currentView;
            this._rank = this.obj.Find("Rank").GetComponent<Text>();
            this._name = this.obj.Find("Name").GetComponent<Text>();
            this._items = this.obj.Find("Info").GetComponent<Text>();
            this._image = this.obj.Find("Image").GetComponent<Image>();
            this._bg = this.obj.Find("BG").gameObject;
        }

        protected override void SetInfor()
        {
            base.SetInfor();
            bool enable = (this.listId % 2 != 0) ? false : true;
            this._bg.SetActive(enable);
            this._rank.text = (this.listId + 1).ToString();
            this._name.text = this.currentInfor._name;
            // _items holds rewards separated by ';', with fields separated by ':', and only the
            // first reward is shown. Example: "5:100;7:2" gives prix [5, 100], and prop type 5 is
            // looked up.
            string[] rewardProps = this.currentInfor._items.Split(new char[] { ';' });
            if (rewardProps.Length > 0)
            {
                int[] prix = XDParseUtil.parseArray<int>(rewardProps[0], ':');
                // At least two fields are required and the prop type must exist in the prop table;
                // otherwise the text and icon keep their current values.
                if (prix.Length > 1 && Singleton<DaoManager>.Instance._propDao._propMap.ContainsKey((UserConstant.PropType)prix[0]))
                {
                    PropData propData = Singleton<DaoManager>.Instance._propDao._propMap[(UserConstant.PropType)prix[0]];
                    this._items.text = propData._name;
                    this._image.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", propData._icon);
                }
            }
            if (this.listId < 3)
            {
                // Roughly RGB 255, 195, 50 for listId 0 to 2; every other row is white.
                this._rank.color = new Color(1, 0.7647059f, 0.19607843f, 1);
            }
            else
            {
                this._rank.color = new Color(1,1,1, 1);
            }
        }
    }
}
