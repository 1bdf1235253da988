/*
 * Popup that shows the season-end ladder rewards waiting for the player, one award at a time, from
 * the ladder entity's reward list. init binds the prefab, collects three item slots and shows the
 * first award. The button asks the ladder protocol controller to claim it. The answer arrives as a
 * GET_AWARD_FROM_RANK event. On success the props are granted, the resource bar is told to update
 * and the award leaves the list. In every case the entity is then saved, and the popup either
 * shows the next award or closes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopMessage : PopUpBaseView
    {
        public const string s = "恭喜玩家 <color=yellow>“ {0}”</color>   获得上赛季结算奖励";
        public Text _info;
        public Text _infoDown;
        public List<Text> _textMap;
        public List<Image> _iconMap;
        /// <summary>
        /// The award on screen; refresh always sets it to the first element of the reward list.
        /// </summary>
        public AwardInfo _awardInfo;
        public PopMessage()
        {

        }

        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/MainScene/Award/Message");
            _info = _viewObj.Find("Info/Tip").GetComponent<Text>();
            _infoDown = _viewObj.Find("Info/TipDown").GetComponent<Text>();
            Button btn = _viewObj.Find("Button").GetComponent<Button>();
            btn.onClick.AddListener(accept);
            initTransform();
            refresh();
        }

        private void initTransform()
        {
            _textMap = new List<Text>();
            _iconMap = new List<Image>();
            // Slots Item1 to Item3 become list indexes 0 to 2; refresh relies on there being
            // exactly three.
            for (int i = 1; i < 4; i++)
            {
                _textMap.Add(_viewObj.Find("Info/Item" + i + "/Num").GetComponent<Text>());
                _iconMap.Add(_viewObj.Find("Info/Item" + i + "/ItemIcon").GetComponent<Image>());
            }
        }

        /// <summary>
        /// Only sends the claim request; props are granted later in isCanReceive, when the answer
        /// comes back as an event.
        /// </summary>
        public void accept()
        {
            Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.awardReceive();
        }

        public override void onReceive(ViewEvent e)
        {
            int eventType = e._eventType;
            switch (eventType)
            {
                case (int)ViewConstant.EventType.GET_AWARD_FROM_RANK:
                    {
                        // The bundle payload is expected to be a boxed bool; any other type makes
                        // this cast throw.
                        bool isCan = (bool)e._bundleData.GetObject();
                        isCanReceive(isCan);
                    }
                    break;
                default:
                    break;
            }
            base.onReceive(e);
        }

        /// <summary>
        /// 是否能收取建立
        /// </summary>
        /// <param name="isCan"></param>
        public void isCanReceive(bool isCan)
        {
            if (isCan)
            {
                // 加钱
                Singleton<BusinessManager>.Instance._userBiz.gainPropAndSave(_awardInfo._awardMap);
                ViewEvent e = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, (int)ViewConstant.EventType.RESOURCE_UPDATE);
                Singleton<EventCenter>.Instance.send(e);
                // Removes the entry whose id matches the displayed award; only the first match is
                // removed.
                for (int i = 0; i < Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo.Count; i++)
                {
                    if (Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo[i].id == _awardInfo.id)
                    {
                        Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo.RemoveAt(i);
                        _awardInfo = null;
                        break;
                    }
                }
            }
            // Runs whether or not the claim succeeded.
            Singleton<EntityManager>.Instance._ladderEntity.save();
            // A refused claim leaves the award in the list, so refresh shows the same award again.
            if (Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo.Count > 0)
            {
                refresh();
            }
            else
            {
                this.close();
            }
        }

        public void refresh()
        {
            // Hide all three slots first, so slots that a smaller award does not use lose their
            // old contents.
            for (int i = 0; i < _iconMap.Count; i++)
            {
                _iconMap[i].transform.parent.gameObject.SetActive(false);
            }
            // Precondition: the reward list must hold at least one award, because element 0 is
            // read without a check.
            _awardInfo = Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo[0];
            int index = 0;
			// Non-negative keys fill slots in order through index. Negative keys always go to slot
			// 2, show the prop's name instead of the count and do not advance index. Example: keys
			// A (0 or above), B (below 0) and C (0 or above) put A in slot 0, B in slot 2 and C in
			// slot 1.
			foreach (KeyValuePair<UserConstant.PropType, int> item in _awardInfo._awardMap)
			{
                // Stops after three non-negative entries, since only three slots exist.
                if (index >= 3)
                {
                    break;
                }
				if ((int)item.Key>=0)
				{
                    _iconMap[index].transform.parent.gameObject.SetActive(true);
                    // Slots are reused and may still carry the 50-degree tilt given to negative
                    // keys, so the rotation is reset.
                    _iconMap[index].GetComponent<RectTransform>().rotation = Quaternion.identity;
					if (item.Key == UserConstant.PropType.ROLE_LZX || item.Key == UserConstant.PropType.ROLE_SHL || item.Key == UserConstant.PropType.ROLE_ZYX)
					{
                        // Role rewards take their image name from the role table entry whose id
                        // the pay business maps from the prop type; SingleOrDefault expects at
                        // most one match.
                        string name = Singleton<DaoManager>.Instance._roleDao._roleList.SingleOrDefault(d => d._roleId == Singleton<BusinessManager>.Instance._payBiz.getCarOrRoleId(item.Key))._roleNameImg;
						_iconMap[index].sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView", name + ".png");
						_iconMap[index].SetNativeSize();
                        _textMap[index].text = item.Value.ToString();
					}
					else if (item.Key == UserConstant.PropType.CAR_GTR || item.Key == UserConstant.PropType.CAR_LBG
                        || item.Key == UserConstant.PropType.CAR_BNFLN || item.Key == UserConstant.PropType.CAR_DZ
                        || item.Key == UserConstant.PropType.CAR_BJD || item.Key == UserConstant.PropType.CAR_AE86
                        || item.Key == UserConstant.PropType.CAR_BWM)
					{
                        // Car rewards work the same way against the mount table, loading the car
                        // icon from the pay atlas.
                        string name = Singleton<DaoManager>.Instance._mountDao._cars.SingleOrDefault(d => d._mountID == Singleton<BusinessManager>.Instance._payBiz.getCarOrRoleId(item.Key))._carIcon;
                        _iconMap[index].sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Pay/pay", name + ".png");
                        _iconMap[index].SetNativeSize();
                        _textMap[index].text = item.Value.ToString();
					}
					else if (item.Key == UserConstant.PropType.CAR_SCROLL)
					{
                        _iconMap[index].sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI", "zhuJie_zuHeKa.png");
						_iconMap[index].SetNativeSize();
                        _textMap[index].text = item.Value.ToString();
					}
					else
					{
						// Other props use the icon from the prop table, which must contain the key
						// or the indexer throws.
						_iconMap[index].sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[item.Key]._icon);
						_iconMap[index].SetNativeSize();
						_textMap[index].text = item.Value.ToString();
						if ((int)item.Key < 0)
						{
							_iconMap[index].GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 50);
						}
					}
				}
				else
				{
					// If three non-negative entries also appear, slot 2 keeps whichever entry
					// writes to it last.
					_iconMap[2].transform.parent.gameObject.SetActive(true);
					_iconMap[2].sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[item.Key]._icon);
					_iconMap[2].SetNativeSize();
					_textMap[2].text = Singleton<DaoManager>.Instance._propDao._propMap[item.Key]._name;
					_iconMap[2].GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 50);
				}
                // Headline and description are written on each pass of the loop, so an award with
                // an empty map keeps the previous texts.
                _info.text = string.Format(s, Singleton<EntityManager>.Instance._userEntity._name);
				_infoDown.text = _awardInfo.des;
                if ((int)item.Key >= 0)
                {
                    index++;
                }
			}
        }
    }
}
