/*
 * Shows one achievement as a row in a scrolling list and lets the player claim its reward.
 * initView finds the row's child widgets and wires the button. SetInfor fills the description,
 * type text, rewards, progress and icon from currentInfor. setDes also looks up the achievement
 * entity (_info) that holds state and progress, so it must run before setRate and before any
 * click. Clicking claims the reward, saves it, grants the props and shows a reward popup. It then
 * rebuilds the affected category list and the total list in the owning AchievementScroll and
 * refreshes the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using Game;

namespace Race
{
    public class AchievementItem : ScrollViewItem<AchievementScroll, AchievementData, AchievementItem>
    {

        public Text _des;     //描述
        public Button _btn;   //按钮
        public Text _btnText;   //按钮文本
        public Text _typeDes;    //类型描述
        public Text _rate;      //进度
        public Text _value1;    //奖励1数额
        public Text _value2;    //奖励2数额
        public Image _reward1;   //奖励1图片
        public Image _reward2;   //奖励2图片
        public Image _icon;       //图标
        /// <summary>
        /// Entity that setDes finds by type and id. setRate reads its _rate and btnOnClick writes
        /// its _state, so setDes must have run first.
        /// </summary>
        public AchievementInfoEntity _info;  //成就信息
        /// <summary>
        /// initView reads obj, so it relies on the base constructor having built the row from this
        /// prefab path.
        /// </summary>
        public AchievementItem(AchievementScroll achievementView, ScrollViewBase<AchievementScroll, AchievementData, AchievementItem> ScrollViewBase) : base(achievementView, ScrollViewBase, "UI/Prefab/MainScene/Main/AchievementItem")
        {
            initView();
        }
        public void initView()
        {
            // Transform.Find returns null for a missing path, so a renamed prefab child makes the
            // following GetComponent call throw a NullReferenceException.
            _des = obj.Find("bg/des").GetComponent<Text>();
            _btn = obj.Find("bg/Button").GetComponent<Button>();
            _btnText = obj.Find("bg/Button/Text").GetComponent<Text>();
            // The handler reads currentInfor and _info when clicked, so it acts on whatever
            // achievement the row shows at that moment.
            UIHelper.addListener(_btn, btnOnClick);
            _reward1 = obj.Find("bg/reward1").GetComponent<Image>();
            _reward2 = obj.Find("bg/reward2").GetComponent<Image>();
            _typeDes = obj.Find("bg/typeDes").GetComponent<Text>();
            _rate = obj.Find("bg/plan").GetComponent<Text>();
            // The value texts are children of the reward images, so hiding _reward2 also hides
            // _value2.
            _value1 = obj.Find("bg/reward1/Value").GetComponent<Text>();
            _value2 = obj.Find("bg/reward2/Value").GetComponent<Text>();
            _icon = obj.Find("bg/Icon").GetComponent<Image>();
        }
        protected override void SetInfor()
        {
            base.SetInfor();
            // setDes comes before setRate because setRate reads _info, which setDes assigns.
            setDes();
            setTypeDes();
            setReward();
            setRate();
            setIcon();
        }
        public void setIcon()
        {
            // The icon name from the data gets ".png" appended to form the sprite key inside the
            // achievement atlas.
            _icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/AchievementAtlas", currentInfor._icon + ".png");
        }
        public void setDes()
        {
            _des.text = currentInfor._describe;
            // The achievement type picks which entity map is indexed by the achievement id. If the
            // type matches no case, _info keeps its previous value.
            switch (currentInfor._type)
            {
                case AchievementConstant.AchievementType.CLASICAL:
                    {
                        _info = Singleton<EntityManager>.Instance._achievementEntity._clasicalMap[currentInfor._id];
                        break;
                    }
                case AchievementConstant.AchievementType.ITEM:
                    {
                        _info = Singleton<EntityManager>.Instance._achievementEntity._itemMap[currentInfor._id];
                        break;
                    }
                case AchievementConstant.AchievementType.MOD:
                    {
                        _info = Singleton<EntityManager>.Instance._achievementEntity._modMap[currentInfor._id];
                        break;
                    }
                case AchievementConstant.AchievementType.ROLE:
                    {
                        _info = Singleton<EntityManager>.Instance._achievementEntity._roleMap[currentInfor._id];
                        break;
                    }
                case AchievementConstant.AchievementType.OTHER:
                    {
                        _info = Singleton<EntityManager>.Instance._achievementEntity._otherMap[currentInfor._id];
                        break;
                    }
            }
            // Each state maps to a button look. DRAW is orange, enabled and labelled for claiming.
            // FINISH is blue and disabled. UNFINISH is orange with the gray material and disabled.
            // A disabled Button component ignores clicks, so only DRAW rows reach btnOnClick.
            if (_info._state == AchievementConstant.State.DRAW)
            {
                _btnText.text = "领取";
                _btn.gameObject.transform.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/AchievementAtlas", "duoRen_chengSeAnNiu.png");
                // Clearing the material removes the gray look a row may still carry from an
                // earlier UNFINISH state.
                _btn.gameObject.transform.GetComponent<Image>().material = null;
                _btn.enabled = true;
            }
            else if (_info._state == AchievementConstant.State.FINISH)
            {
                _btn.enabled = false;
                _btn.gameObject.transform.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/AchievementAtlas", "duoRen_lanSeAnNiu.png");
                _btnText.text = "已领取";
                _btn.gameObject.transform.GetComponent<Image>().material = null;
            }
            else if (_info._state == AchievementConstant.State.UNFINISH)
            {
                _btnText.text = "未完成";
                _btn.gameObject.transform.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/AchievementAtlas", "duoRen_chengSeAnNiu.png");
                _btn.gameObject.transform.GetComponent<Image>().material = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                _btn.enabled = false;
            }
        }
        public void setTypeDes()
        {
            _typeDes.text = currentInfor._typeDes;
        }
        public void setReward()
        {
            // Copies the reward entries into a list so the first and second can be addressed by
            // index; their order is the enumeration order of _rewardDic.
            var dataList = new List<AchievementRewardData>();
            foreach (var temp in currentInfor._rewardDic)
            {
                var data = new AchievementRewardData();
                data._type = temp.Key;
                data._value = temp.Value;
                dataList.Add(data);
            }
            // Only one or two rewards are laid out; any other count leaves the reward widgets as
            // they were. Each reward's _type is the key into the prop table that supplies its icon
            // name.
            if (currentInfor._rewardDic.Count == 2)
            {
                _reward1.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[dataList[0]._type]._icon);
                _reward2.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[dataList[1]._type]._icon);
                _value1.text = dataList[0]._value.ToString();
                _value2.text = dataList[1]._value.ToString();
                _reward2.gameObject.SetActive(true);
            }
            else if (currentInfor._rewardDic.Count == 1)
            {
                _reward1.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[dataList[0]._type]._icon);
                _value1.text = dataList[0]._value.ToString();
                // A single reward hides the second slot together with its value text.
                _reward2.gameObject.SetActive(false);
            }
        }
        public void setRate()
        {
            // The progress target depends on the grading in _complete[0]. A and AA1 use a target
            // of 1, AA2 uses _complete[2], and any other grading uses _complete[1].
            int complete = 0;
            if (currentInfor._complete[0] == (int)UserConstant.Grading.A)
            {
                complete = 1;
            }
            else if (currentInfor._complete[0] == (int)UserConstant.Grading.AA1)
            {
                complete = 1;
            }
            else if (currentInfor._complete[0] == (int)UserConstant.Grading.AA2)
            {
                complete = currentInfor._complete[2];
            }
            else
            {
                complete = currentInfor._complete[1];
            }
            // The current progress is floored and shown in Unity rich-text color. For example, a
            // grading other than A, AA1 or AA2 with _complete[1] = 10 and _info._rate = 3.7 gives
            // "进度:【3/10】".
            string str = "进度:" + string.Format("<color=#ffba00>【{0}/{1}】</color>", Math.Floor(_info._rate), complete);
            _rate.text = str;
        }
        public void btnOnClick()
        {
            // The state is set before saving so that the saved data for this type already records
            // the claim.
            _info._state = AchievementConstant.State.FINISH;
            Singleton<DaoManager>.Instance._achievementDao.saveDataByType(currentInfor._type);
            // The button is updated straight away to the claimed look, matching what setDes shows
            // for FINISH.
            _btn.enabled = false;
            _btnText.text = "已领取";
            _btn.gameObject.transform.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/AchievementAtlas", "duoRen_lanSeAnNiu.png");
            // After the props are granted, the resource bar is sent a VALUE_CHANGE event so it
            // redraws the new totals.
            Singleton<BusinessManager>.Instance._userBiz.gainPropAndSave(currentInfor._rewardDic);
            var pushEvent = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, (int)ResourceBarView.EventEnum.VALUE_CHANGE);
            Singleton<EventCenter>.Instance.send(pushEvent);
            // Walks from the end so indices stay valid if close removes the view from the list.
            // Any open reward popup is closed before a new one is opened.
            for (int i = Singleton<ViewManager>.Instance._popUpViewManager._popUp2DViewList.Count - 1; i >= 0; i--)
            {
                if (Singleton<ViewManager>.Instance._popUpViewManager._popUp2DViewList[i]._viewID == ViewConstant.ViewId.GAIN_PROP_AWARD)
                {
                    Singleton<ViewManager>.Instance._popUpViewManager._popUp2DViewList[i].close();
                }
            }
            // The popup receives the reward dictionary, plus flags marking this as an achievement
            // reward rather than a mod one.
            var bundle = new Bundle();
            bundle.PutObject(currentInfor._rewardDic);
            //不是mod成就
            bundle.PutBoolean("isMod", false);
            //是成就
            bundle.PutBoolean("isAchievemetn", true);
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
            // Re-runs the check for the claimed category and stores its freshly sorted list in the
            // page slot that AchievementScroll.setListData uses for it: 1 classical, 2 item, 3
            // role, 4 mod, 5 other.
            switch (currentInfor._type)
            {
                case AchievementConstant.AchievementType.CLASICAL:
                    Singleton<BusinessManager>.Instance._achievementBiz.checkClasical();
                    currentView._dataList[1] = Singleton<BusinessManager>.Instance._achievementBiz.getClasical()._sortDataList;
                    break;
                case AchievementConstant.AchievementType.ITEM:
                    Singleton<BusinessManager>.Instance._achievementBiz.checkItem();
                    currentView._dataList[2] = Singleton<BusinessManager>.Instance._achievementBiz.getItem()._sortDataList;
                    break;
                case AchievementConstant.AchievementType.MOD:
                    Singleton<BusinessManager>.Instance._achievementBiz.checkMod();
                    currentView._dataList[4] = Singleton<BusinessManager>.Instance._achievementBiz.getMod()._sortDataList;
                    break;
                case AchievementConstant.AchievementType.ROLE:
                    Singleton<BusinessManager>.Instance._achievementBiz.checkRole();
                    currentView._dataList[3] = Singleton<BusinessManager>.Instance._achievementBiz.getRole()._sortDataList;
                    break;
                case AchievementConstant.AchievementType.OTHER:
                    Singleton<BusinessManager>.Instance._achievementBiz.checkOther();
                    currentView._dataList[5] = Singleton<BusinessManager>.Instance._achievementBiz.getOther()._sortDataList;
                    break;
            }
            // Page 0 holds the total list and is rebuilt after the category. RefreshList then
            // redraws the rows from the updated _dataList.
            currentView._dataList[0] = Singleton<BusinessManager>.Instance._achievementBiz.getTotalData();
            ScrollViewBase.RefreshList();
        }

    }
}
