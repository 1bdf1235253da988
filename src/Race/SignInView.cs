/*
 * Shows the seven-day sign-in popup: it binds to a prefab, picks a starting day from the sign-in
 * entity, and builds seven day cells and two money-award cells that call back into chooseDay.
 * Choosing a day stores it in _curChooseDay and redraws three sections: the day strip, that day's
 * money awards from the sign-in table, and the next special award with its day marker. A special
 * award that contains a car gets its picture later through setCarImage, while other awards use a
 * static icon and text. Closing sends two view events before the popup closes.
 */
using Race;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{

    public class SignInView : PopUpBaseView
    {
        private Button _closeBtn;
        private Image _cumulateSignDays;
        private Text _specialDaysTip;
        //Award
        private Image _specialAwardIcon;
        private Text _speicalAwardDes;
        private Image _specialAwardOfCarDes;
        private Image _testImg1;
        private Image _testImg2;

        /// <summary>
        /// Day-marker sprites keyed by the file names in sprites; initItemSprites fills it and
        /// refreshSpecialView reads it with index day - 1.
        /// </summary>
        private Dictionary<string, Sprite> _itemSpriteDic = new Dictionary<string, Sprite>();
        List<string> _textureNamesList = new List<string>();
        /// <summary>
        /// One entry per day; refreshSpecialView indexes it with day - 1, so the special day must
        /// be between 1 and 7.
        /// </summary>
        private string[] sprites = new string[] { "qianDao_lianXu1.png", "qianDao_lianXu2.png", "qianDao_lianXu3.png",
                                                  "qianDao_lianXu4.png","qianDao_lianXu5.png","qianDao_lianXu6.png",
                                                  "qianDao_lianXu7.png"};
        /// <summary>
        /// Day labels in the same order as sprites, formatted into the special-day tip with the
        /// same day - 1 index.
        /// </summary>
        private string[] sprites1 = new string[] { "一", "二", "三", "四", "五", "六", "七"};
        private RawImage _groundGlass;

        //Day
        private List<SignInDayCell> _dayList = new List<SignInDayCell>(7);
        private List<SignInAwardCell> _moneyAwardList = new List<SignInAwardCell>(2);

        /// <summary>
        /// Day currently shown, 1 to 7 in normal use; the day cells read it through refresh and
        /// change it through chooseDay.
        /// </summary>
        public int _curChooseDay { get; private set; }

        public SignInView()
        {
        }
        /// <summary>
        /// Order matters: bindTarget must supply _viewObj before layout looks up children, and the
        /// sprite dictionary must exist before layout's chooseDay call reaches refreshSpecialView.
        /// </summary>
        public override void init()
        {
            string path = "UI/Prefab/MainScene/Main/SignInView";
            bindTarget(path, ViewManager.Instance._UIRoot2D);

            _itemSpriteDic = initItemSprites();

            layout();

            refreshDayView();
            refreshAwardView();
            refreshSpecialView();

        }

        private void layout()
        {
            _closeBtn = _viewObj.Find("Bg/CloseBtn").GetComponent<Button>();
            _cumulateSignDays = _viewObj.Find("Bg/Tip1/Day").GetComponent<Image>();
            _specialDaysTip = _viewObj.Find("Bg/Tip3/SignInDay").GetComponent<Text>();
            //Award
            _specialAwardIcon = _viewObj.Find("Bg/Awards/AwardsProp").GetComponent<Image>();
            _speicalAwardDes = _viewObj.Find("Bg/Awards/AwardsDes").GetComponent<Text>();
            _specialAwardOfCarDes = _viewObj.Find("Bg/Awards/AwardsOfCarDes").GetComponent<Image>();
            _specialAwardIcon.gameObject.SetActive(false);
            _speicalAwardDes.gameObject.SetActive(false);
            _specialAwardOfCarDes.gameObject.SetActive(false);

            UIHelper.addListener(_closeBtn, onClickCloseBtn);

            // Chooses the starting day. With 3 consecutive sign-ins and none today, the view opens
            // on day 4. If today is already signed, it stays on day 3. At 7 or more sign-ins, it
            // is pinned to day 7.
            if (EntityManager.Instance._signInEntity._signInTimes < 7)//连续签到天数小于7
            {
                if (EntityManager.Instance._signInEntity._isSignInToday)
                {
                    _curChooseDay = EntityManager.Instance._signInEntity._signInTimes;
                }
                else
                {
                    _curChooseDay = EntityManager.Instance._signInEntity._signInTimes + 1;
                }
            }
            else
            {
                _curChooseDay = 7;
            }

            // Cells map to children Day1 to Day7 and get their 1-based day number; each holds this
            // view so a click can call chooseDay.
            for (int i = 0; i < 7; i++)
            {
                Transform item = _viewObj.Find("Bg/Days/Day" + (i + 1));
                SignInDayCell cell = new SignInDayCell();
                cell.init(this, item, i + 1);
                _dayList.Add(cell);
            }

            for (int i = 0; i < 2; i++)
            {
                Transform item = _viewObj.Find("Bg/Awards/Money_" + (i + 1));
                SignInAwardCell cell = new SignInAwardCell();
                cell.init(this, item);
                _moneyAwardList.Add(cell);
            }

            // Runs only after both cell lists are filled, because the refresh methods iterate
            // those lists.
            chooseDay(_curChooseDay);
        }

        /// <summary>
        /// Entry point for the day cells; each choice redraws all three sections so they describe
        /// the same day.
        /// </summary>
        public void chooseDay(int day)
        {
            _curChooseDay = day;

            refreshDayView();
            refreshSpecialView();
            refreshAwardView();
        }

        private void refreshDayView()
        {
            for (int i = 0; i < _dayList.Count; i++)
            {
                SignInDayCell cell = _dayList[i];
                cell.refresh(_curChooseDay);
            }
        }

        /// <summary>
        /// Both money cells are hidden first, so a day with fewer awards, or a null award map,
        /// leaves no stale entries. idx walks the award map and the description array in step. The
        /// map therefore needs no more entries than the two cells and no more than the description
        /// array holds.
        /// </summary>
        private void refreshAwardView()
        {
            for (int i = 0; i < _moneyAwardList.Count; i++)
            {
                SignInAwardCell cell = _moneyAwardList[i];
                cell.hide();
            }

            int idx = 0;
            if (DaoManager.Instance._signInDao._signInMap[(byte)_curChooseDay]._moneyAwardsMap != null)
            {
                foreach (KeyValuePair<UserConstant.PropType, int> item in DaoManager.Instance._signInDao._signInMap[(byte)_curChooseDay]._moneyAwardsMap)
                {
                    SignInAwardCell cell = _moneyAwardList[idx];
                    string desc = DaoManager.Instance._signInDao._signInMap[(byte)_curChooseDay]._moneyAwardsDescArr[idx];
                    cell.refresh(desc, item.Key);
                    idx++;
                }
            }
        }

        private void refreshSpecialView()
        {
            // This section ignores _curChooseDay and always shows the next special day reported by
            // the sign-in business logic.
            byte day = BusinessManager.Instance._signInBiz.getNextSpecialDay();

            SignInData signInData = DaoManager.Instance._signInDao._signInMap[day];
            // Only the first special award is displayed, because each branch ends at the break
            // below.
            foreach (KeyValuePair<UserConstant.PropType, int> item in signInData._speicalAwardsMap)
            {
                string icon = DaoManager.Instance._propDao._propMap[item.Key]._icon2;
                // For a car award, the icon is filled in later by setCarImage once the image pool
                // delivers the picture. The car description is a sprite from the pay atlas, named
                // by the first description entry.
                if (BusinessManager.Instance._signInBiz.isContainCar(item.Key))
                {
                    int carId = BusinessManager.Instance._payBiz.getCarOrRoleId(item.Key);
                    CarInfo info = BusinessManager.Instance._mountBiz.getCarInfoByID((short)carId);
                    CarImagePool.Instance.getCarImage(info, setCarImage, CameraType.Loading);


                    // Takes only the first description; with an empty array the previous sprite
                    // stays.
                    foreach (string desc in signInData._speicalAwardsDescArr)
                    {
                        _specialAwardOfCarDes.sprite = TextureAtlasManager.Instance.loadAtlasSprite("UI/Texture/Pay/pay", desc);
                        break;
                    }
                    _specialAwardOfCarDes.SetNativeSize();


                    // The car layout shows the icon and the image description and hides the text
                    // description; the other branch swaps which description is visible.
                    _speicalAwardDes.gameObject.SetActive(false);
                    _specialAwardOfCarDes.gameObject.SetActive(true);
                    _specialAwardIcon.gameObject.SetActive(true);

                }
                else
                {
                    // Static icons sit at x = -80 at native size, while setCarImage centres the
                    // car picture at x = 0 with a fixed 426 by 240 size.
                    _specialAwardIcon.sprite = TextureAtlasManager.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", icon);
                    _specialAwardIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 1.5f);
                    _specialAwardIcon.SetNativeSize();

                    foreach (string desc in signInData._speicalAwardsDescArr)
                    {
                        _speicalAwardDes.text = desc;
                        break;
                    }
                    _speicalAwardDes.gameObject.SetActive(true);
                    _specialAwardOfCarDes.gameObject.SetActive(false);
                    _specialAwardIcon.gameObject.SetActive(true);
                }
                break;
            }

            // With special day 7, this uses the seventh sprite name and the seventh label.
            _cumulateSignDays.sprite = _itemSpriteDic[sprites[day - 1]];
            _specialDaysTip.text = string.Format("第{0}天可领取", sprites1[day-1]);
        }


        /// <summary>
        /// Callback for CarImagePool.getCarImage; the id argument is ignored, so the latest picture
        /// delivered wins.
        /// </summary>
        public void setCarImage(ulong id, Sprite spr)
        {
            _specialAwardIcon.sprite = spr;
            _specialAwardIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(426, 240);
            _specialAwardIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1.5f);
        }

        /// <summary>
        /// Sends the shown event codes to the license and lottery views, then closes this popup.
        /// </summary>
        private void onClickCloseBtn()
        {
            //发送事件
            EventCenter.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE, 30012));
            ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.LOTTERY, 10209);
            EventCenter.Instance.send(viewEvent);
            close();
        }

        /// <summary>
        /// Signing happens only when today can be signed and the chosen day is today. An already
        /// signed chosen day shows common tip 23 in either branch. Tip 24 covers the case where
        /// today cannot be signed and the chosen day is unsigned. When today is signable but a
        /// different unsigned day is chosen, nothing happens.
        /// </summary>
        private void onClickSignInBtn()
        {
            //签到业务
            if (BusinessManager.Instance._signInBiz.isCanSignInToady())
            {
                //若选定的第几天是今天
                if (BusinessManager.Instance._signInBiz.isToday(_curChooseDay))
                {
                    // signIn runs first so that the refreshes below read the state it leaves.
                    BusinessManager.Instance._signInBiz.signIn(_curChooseDay);

                    SignInData data = DaoManager.Instance._signInDao._signInMap[(byte)_curChooseDay];

                    // The day's special, money and prop awards are merged into one map for the
                    // award popup, which is opened with isMod set to false.
                    Dictionary<UserConstant.PropType, int> propMap =
                        BusinessManager.Instance._userBiz.combinePropMap(data._speicalAwardsMap, data._moneyAwardsMap, data._propAwardsMap);

                    Bundle bundle = new Bundle();
                    bundle.PutObject(propMap);
                    bundle.PutBoolean("isMod", false);
                    ViewManager.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
                    refreshDayView();//刷新天与天之间的符号状态
                    refreshAwardView();//刷新每日的奖励
                    refreshSpecialView();//刷新每周的奖励
                    ViewEvent evt = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
                    EventCenter.Instance.send(evt);//刷新资源条
                }
                else if (BusinessManager.Instance._signInBiz.isSignedDay(_curChooseDay))//若签到选定的那天已经签过
                {
                    CommonViewManager.Instance.showTip(DaoManager.Instance._commonDao._commonDic[23]);
                }
            }
            else if (BusinessManager.Instance._signInBiz.isSignedDay(_curChooseDay))//若签到选定的那天已经签过
            {
                CommonViewManager.Instance.showTip(DaoManager.Instance._commonDao._commonDic[23]);
            }
            else//今天已经签完
            {
                CommonViewManager.Instance.showTip(DaoManager.Instance._commonDao._commonDic[24]);
            }
        }

        /// <summary>
        /// Two-stage flip. Image 1 turns to -90 degrees on Y over 0.5 s, then swaps to image 2.
        /// Image 2, delayed 0.5 s, turns to 0; then both images swap back and their rotations are
        /// reset for another run.
        /// </summary>
        private void testAm()
        {
            ((Tweener)_testImg1.transform.DOLocalRotate(new Vector3(0, -90, 0), 0.5f)).Play().OnComplete(() =>
            {
                _testImg1.gameObject.SetActive(false);
                _testImg2.gameObject.SetActive(true);
            });
            ((Tweener)_testImg2.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetDelay(0.5f)).Play().OnComplete(() =>
            {
                _testImg2.gameObject.SetActive(false);
                _testImg1.gameObject.SetActive(true);
                _testImg1.transform.localRotation = Quaternion.Euler(0, 0, 0);
                _testImg2.transform.localRotation = Quaternion.Euler(0, -90, 0);
            });
        }

        /// <summary>
        /// Copies each name into _textureNamesList and loads them in one atlas call; because the
        /// list is a field, a second call would append the names again.
        /// </summary>
        private Dictionary<string, Sprite> initItemSprites()
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                _textureNamesList.Add(sprites[i]);
            }

            return TextureAtlasManager.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/signIn", _textureNamesList);
        }


    }
}
