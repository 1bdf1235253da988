/*
 * Drives one day slot of the sign-in view. init stores the day number, finds the slot's children,
 * hooks the button, and shows either the day's special reward image or the person icons, based on
 * that day's sign-in data. refresh then switches between the received and can-receive states using
 * the sign-in business rules. A click either signs in for today, opens the reward view and
 * notifies the resource bar, or shows a tip, and it always tells the owning view which day was
 * chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using Race;
using System.Collections.Generic;
using UnityEngine.Events;
namespace Race
{
    public class SignInDayCell
    {
        private Transform _root;
        private int _day;
        private Transform _received;
        private Transform _canReceive;
        private Transform _dontReceive;
        private Button _dayBtn;
        private Image _reward;
        private Image _peopleOfCanreceive;
        private Image _people1OfDontReceive;

        
        private SignInView _signInView;
        private SignInData _data;
        public SignInDayCell()
            : base()
        { }

        public void init(SignInView signInView, Transform go, int day)
        {
            _root = go;
            _day = day;
            _signInView = signInView;
            layout();
        }

        private void layout()
        {
            _dayBtn = _root.FindChild("Btn").GetComponent<Button>();
            _received = _root.FindChild("Received");
            _canReceive = _root.FindChild("CanReceive");
            _dontReceive = _root.FindChild("DontReceive");
            _peopleOfCanreceive = _canReceive.Find("Icon1/Person").GetComponent<Image>();
            _people1OfDontReceive = _dontReceive.Find("Icon1/Person").GetComponent<Image>();
            _reward = _root.FindChild("Reward").GetComponent<Image>();
            UIHelper.addListener(_dayBtn, onBtnClick);

            rewardOfEveryDayIsShow();
        }
        private void rewardOfEveryDayIsShow()
        {
            _data = Singleton<DaoManager>.Instance._signInDao._signInMap[(byte)_day];
            if (_data._isSpecialDay)
            {
                refreshRewardOfEveryDay();
                _peopleOfCanreceive.gameObject.SetActive(false);
                _people1OfDontReceive.gameObject.SetActive(false);
                _reward.gameObject.SetActive(true);
            }
            else
            {
                _peopleOfCanreceive.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/signIn", "qianDao_xiaoRen.png");
                _peopleOfCanreceive.gameObject.SetActive(true);
                _people1OfDontReceive.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/signIn", "qianDao_xiaoRen1.png");
                _people1OfDontReceive.gameObject.SetActive(true);
                _reward.gameObject.SetActive(false);
            }
        }

        private void refreshRewardOfEveryDay()
        {
            // Only the first entry of the special-award map is shown, because the loop breaks
            // after one pass. An empty map leaves the reward sprite unchanged.
            foreach (KeyValuePair<UserConstant.PropType, int> pairs in _data._speicalAwardsMap)
            {
                string spriteName = Singleton<DaoManager>.Instance._propDao._propMap[pairs.Key]._icon2;
                // Cars get a rendered image from the car image pool, delivered through
                // setCarImage. Other props use their second icon name from the icon atlas.
                if(Singleton<BusinessManager>.Instance._signInBiz.isContainCar(pairs.Key))
                {
                    int id = Singleton<BusinessManager>.Instance._payBiz.getCarOrRoleId(pairs.Key);
					CarInfo info = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID((short)id);
                    Singleton<CarImagePool>.Instance.getCarImage(info, setCarImage, CameraType.Loading);
                }
                else
                {
                    _reward.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", spriteName);
                    _reward.SetNativeSize();
                }
                
                break;
            }
        }
        public void setCarImage(ulong id,Sprite spr)
        {
            this._reward.sprite = spr;
            // Car images get a fixed size of 177.5 by 100 and a small offset instead of the
            // sprite's native size.
            _reward.GetComponent<RectTransform>().sizeDelta = new Vector2(177.5f, 100f);
            _reward.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5f, 6f);

        }

        public void refresh(int chooseDay)
        {
            // A signed day hides the reward and the can-receive marker, shows the received marker
            // and the second person sprite, and disables the button so it no longer takes clicks.
            if (Singleton<BusinessManager>.Instance._signInBiz.isSignedDay(_day))
            {
                _reward.gameObject.SetActive(false);
                _received.gameObject.SetActive(true);
                _canReceive.gameObject.SetActive(false);
                _dayBtn.enabled = false;
                
                _people1OfDontReceive.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/signIn", "qianDao_xiaoRen1.png");
                _people1OfDontReceive.gameObject.SetActive(true);
            }
            else
            {
                // Only today's slot, and only while signing in is still allowed today, is marked
                // can-receive with its button enabled. Every other unsigned day gets a disabled
                // button.
                if (Singleton<BusinessManager>.Instance._signInBiz.isCanSignInToady() && Singleton<BusinessManager>.Instance._signInBiz.isToday(_day))
                {
                    _canReceive.gameObject.SetActive(true);
                    _dayBtn.enabled = true;
                }
                else
                {
                    _canReceive.gameObject.SetActive(false);
                    _dayBtn.enabled = false;
                }
                _received.gameObject.SetActive(false);
            }
        }

        private void onBtnClick()
        {
            if (Singleton<BusinessManager>.Instance._signInBiz.isCanSignInToady())
            {
                // For today's slot, this signs in and merges the day's special, money and prop
                // awards into one map. It passes the map to the gain-award view with isMod false,
                // then sends event 10102 to the resource bar.
                if (Singleton<BusinessManager>.Instance._signInBiz.isToday(_day))
                {
                    Singleton<BusinessManager>.Instance._signInBiz.signIn(_day);
                    SignInData data = Singleton<DaoManager>.Instance._signInDao._signInMap[(byte)_day];
                    Dictionary<UserConstant.PropType, int> rewardMap = Singleton<BusinessManager>.Instance._userBiz.combinePropMap(data._speicalAwardsMap, data._moneyAwardsMap, data._propAwardsMap);
                    Bundle bundle = new Bundle();
                    bundle.PutObject(rewardMap);
                    bundle.PutBoolean("isMod", false);
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
                    ViewEvent _event_mainview_control = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
                    Singleton<EventCenter>.Instance.send(_event_mainview_control);
                }
                else if (Singleton<BusinessManager>.Instance._signInBiz.isSignedDay(_day))
                {
                    // Reached for another day while today is still open. A signed day gets text
                    // 23, and an unsigned one gets no tip.
                    Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[23]);
                }
            }
            else
            {
                // When today's sign-in is no longer allowed, a signed day gets text 23 and any
                // unsigned day gets text 24.
                if (Singleton<BusinessManager>.Instance._signInBiz.isSignedDay(_day))
                {
                    Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[23]);
                }
                else
                {
                    Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[24]);
                }
            }
            // Runs after every branch, so the view always learns which day was clicked.
            _signInView.chooseDay(_day);
        }

    }
}
