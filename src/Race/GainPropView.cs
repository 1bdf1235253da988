/*
 * Shows a popup of awarded props read from the bundle's PropType-to-int dictionary, building one
 * PropAwardItem per entry under Bg/Awards. init binds the prefab and then takes one of two paths.
 * The achievement path hides the button and background, lays every entry out as NORMAL, and lets
 * onFixedUpdate close the popup after 2 seconds. The other path, layout, picks each item's award
 * type and rewires the confirm button. That button leads to a car lottery that reopens this same
 * popup with the won car, to the garage prompt, or to closing with an event for the license settle
 * view. PropAwardItem chooses a prefab by prop type and spaces items horizontally by index and
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace Race
{

    public class GainPropView : PopUpBaseView
    {
        private Button _sureBtn;
        private bool _isAchievement;
        /// <summary>
        /// Seconds before an achievement popup closes itself; only counted down when _isAchievement
        /// is set.
        /// </summary>
        private float _delayTimeClose = 2.0f;

        public GainPropView()
        {

        }

        public override void init()
        {
            // 路径
            bindTarget("UI/Prefab/Pay/GainPropView", Singleton<ViewManager>.Instance._UIRoot2D);
            // Only the presence of this key matters, not its value.
            if (_bundleData.ContainsKey("isAchievemetn"))
            {
                //从成就界面过来
                _isAchievement = true;
                refreshView();
            }
            else
            {
                layout();
            }

            AudioManager.Instance.play(AudioManager.SOUND_PROSIT_GET);
        }

        void layout()
        {
            _sureBtn
                = _viewObj.Find("Bg/SureBtn/Button")
                .GetComponent<Button>();
            // closeView is attached first; the car voucher and garage branches below replace it
            // with their own handler.
            UIHelper.addListener(_sureBtn, closeView);

            Dictionary<UserConstant.PropType, int> awardPropDict
                = _bundleData.GetObject() as Dictionary<UserConstant.PropType, int>;

            // The bundle object must be this dictionary type; a failed as-cast leaves null, and
            // ContainsKey then throws.
            bool isCarScroll = awardPropDict.ContainsKey(UserConstant.PropType.CAR_SCROLL);

            //layout 奖励物品
            int idx = 0;
            bool isGhostCarAvaliable = false;
            short tgCarId = 0;
            foreach (KeyValuePair<UserConstant.PropType, int> iter in awardPropDict)
            {
                PropAwardItem item = null;
                // This tests the whole dictionary, not the current key. Once any of the eight car
                // types is present, every entry, including non-car props, is built as
                // AwardType.CAR and, when there are several, gets the wider car spacing.
                if (awardPropDict.ContainsKey(UserConstant.PropType.CAR_BJD)
                    || awardPropDict.ContainsKey(UserConstant.PropType.CAR_AE86)
                    || awardPropDict.ContainsKey(UserConstant.PropType.CAR_BWM)
                    || awardPropDict.ContainsKey(UserConstant.PropType.CAR_BNFLN)
                    || awardPropDict.ContainsKey(UserConstant.PropType.CAR_DZ)
                    || awardPropDict.ContainsKey(UserConstant.PropType.CAR_GTR)
                    || awardPropDict.ContainsKey(UserConstant.PropType.CAR_LBG)
                    || awardPropDict.ContainsKey(UserConstant.PropType.CAR_F40))
                {
                    item = new PropAwardItem(this, iter.Key, iter.Value, idx, awardPropDict.Count, PropAwardItem.AwardType.CAR);
                    isGhostCarAvaliable = true;

                    if (UserConstant.PropType.CAR_BJD == iter.Key
                    || UserConstant.PropType.CAR_AE86 == iter.Key
                    || UserConstant.PropType.CAR_BWM == iter.Key
                    || UserConstant.PropType.CAR_BNFLN == iter.Key
                    || UserConstant.PropType.CAR_DZ == iter.Key
                    || UserConstant.PropType.CAR_GTR == iter.Key
                    || UserConstant.PropType.CAR_LBG == iter.Key
                    || UserConstant.PropType.CAR_F40 == iter.Key)
                    {
                        // Only car keys set tgCarId; with several cars, the one enumerated last
                        // wins.
                        tgCarId = (short)Singleton<DaoManager>.Instance._propDao._propMap[iter.Key]._refId;
                    }

                }
                else
                {
                    //水转和改装件的参数不同
                    bool isMod = _bundleData.GetBoolean("isMod");
                    // The same isMod flag applies to every non-car entry; when set, PropAwardItem
                    // reads the int value as a mod id, not a count.
                    if (isMod)
                    {
                        item = new PropAwardItem(this, iter.Key, iter.Value, idx, awardPropDict.Count, PropAwardItem.AwardType.MOD);
                    }
                    else
                    {
                        item = new PropAwardItem(this, iter.Key, iter.Value, idx, awardPropDict.Count, PropAwardItem.AwardType.NORMAL);
                    }
                }
                idx++;
            }


            // A car scroll takes priority over the garage redirect: the confirm button then runs
            // the lottery instead of closeView.
            if (isCarScroll)
            {
                _sureBtn.onClick.RemoveAllListeners();
                UIHelper.addListener(_sureBtn, lotteryCar);
                _sureBtn.transform.Find("Text").GetComponent<Text>().text = "领取";
            }
            else
            {
                // Skipped when the garage is already the current first view, so the plain
                // closeView handler stays attached there.
                if (isGhostCarAvaliable && Singleton<ViewManager>.Instance._firstViewManager._curView._viewID != ViewConstant.ViewId.GARAGE)
                {
                    _sureBtn.onClick.RemoveAllListeners();
                    UIHelper.addListener(_sureBtn, gotoGarage);
                    // Posts the awarded car's id under notification 61 as soon as the popup is
                    // laid out, not on click.
                    NotificationCenter.getInstance().postMessage(61, (object)tgCarId);
                }
            }
        }

        public override void onReceive(ViewEvent e)
        {

        }

        public override void onUpdate()
        {
            base.onUpdate();
        }

        /// <summary>
        /// Closes this popup before drawing. A result of -1 means no car, and nothing else opens.
        /// </summary>
        void lotteryCar()
        {
            close();
            short carId = Singleton<BusinessManager>.Instance._payBiz.lotteryCar();
            if (-1 != carId)
            {
                Dictionary<UserConstant.PropType, int> list = new Dictionary<UserConstant.PropType, int>();
                list.Add(Singleton<BusinessManager>.Instance._payBiz.getPropTypeByCarId(carId), 1);
                Bundle bundle = new Bundle();
                bundle.PutBoolean("isMod", false);
                bundle.PutObject(list);
                // Reopens this same popup type with a one-entry dictionary and isMod false, so
                // layout takes its car branch for the won car.
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
            }
        }

        void gotoGarage()
        {
            // Goes through closeView, so the license settle event is sent before the garage prompt
            // opens.
            closeView();
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RETURN_GARAGE_POPVIEW);
        }

        void closeView()
        {
            close();
            // Every dismissal through closeView ends with this event for LICENSE_SETTEL.
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE_SETTEL, 31603));
        }

        /// <summary>
        /// Achievement display: no button, no background, and every entry forced to NORMAL whatever
        /// its type or the isMod flag.
        /// </summary>
        public void refreshView()
        {
            GameObject btn = _viewObj.Find("Bg/SureBtn").gameObject;
            btn.gameObject.SetActive(false);

            Image bg = _viewObj.Find("Bg").GetComponent<Image>();
            bg.enabled = false;

            Dictionary<UserConstant.PropType, int> awardPropDict
                = _bundleData.GetObject() as Dictionary<UserConstant.PropType, int>;
            //layout 奖励物品
            int idx = 0;
            foreach (KeyValuePair<UserConstant.PropType, int> iter in awardPropDict)
            {
                PropAwardItem item = null;
                item = new PropAwardItem(this, iter.Key, iter.Value, idx, awardPropDict.Count, PropAwardItem.AwardType.NORMAL);
                idx++;

            }
        }

        public override void onFixedUpdate()
        {
            base.onFixedUpdate();
            if (_isAchievement)
            {
                // Only achievement popups count down; the others wait for the button.
                _delayTimeClose -= Time.deltaTime;
                if (_delayTimeClose <= 0)
                {
                    close();
                }
            }
        }
    }


    /// <summary>
    /// Built once per award entry. The constructor does all its work by calling layout at once, so
    /// view, type, index and count must be final when it is created.
    /// </summary>
    public class PropAwardItem : LoopBaseObject
    {
        public enum AwardType
        {
            UNKNOWN,
            NORMAL,
            CAR,
            MOD,
        }

        /// <summary>
        /// Horizontal steps between award centres; SPACE_CAR replaces the normal step when the
        /// item's award type is CAR.
        /// </summary>
        private const float SPACE_ODD = 220.0f;      //奇数奖励物品占位
        private const float SPACE_EVN = 140.0f;      //偶数奖励物品占位
        private const float SPACE_CAR = 280.0f;      //车

        private GainPropView _gainPropView;
        private UserConstant.PropType _type;
        private int _awardNum;
        private int _idx;
        private int _totalCount;
        private CarExhibition _carExhibitionView;
        private AwardType _awradType;

        public PropAwardItem(GainPropView view, UserConstant.PropType type, int num, int idx, int totalCount, AwardType awradType)
        {
            _gainPropView = view;
            _awardNum = num;
            _type = type;
            _idx = idx;
            _totalCount = totalCount;
            _awradType = awradType;
            layout();
        }

        /// <summary>
        /// Only car awards create a CarExhibition, which is ticked here every frame with
        /// Time.deltaTime.
        /// </summary>
        public override void onUpdate()
        {
            base.onUpdate();
            if (null != _carExhibitionView)
            {
                _carExhibitionView.update(Time.deltaTime);
            }
        }

        void layout()
        {
            // Both paths must exist in the popup prefab; every award is parented under Bg/Awards.
            Transform awardTrans = _gainPropView._viewObj.Find("Bg/Awards");
            Transform centerTrans = _gainPropView._viewObj.Find("Bg/Awards/Center");
            RectTransform rect = null;
            if (_type == UserConstant.PropType.ROLE_LZX
                || _type == UserConstant.PropType.ROLE_SHL
                || _type == UserConstant.PropType.ROLE_ZYX)
            {
                rect = Object.Instantiate(MonoSingleton<PrefabPool>.Instance.getPrefab("UI/Prefab/Pay/Award_Role"))
                .GetComponent<RectTransform>();
                UIHelper.setParent(rect.transform, awardTrans);

                //设置经验值
                Image icon = rect.transform.Find("Icon").GetComponent<Image>();
                Text exp = rect.transform.Find("Text").GetComponent<Text>();
                exp.gameObject.SetActive(false);

                //设置角色姓名
                Image roleName = rect.transform.Find("RoleName").GetComponent<Image>();
                roleName.gameObject.SetActive(true);
                // For roles, the prop's _refId is the role id. The role list must hold exactly one
                // row with it, since SingleOrDefault throws on duplicates and a missing row yields
                // null.
                byte roleId = (byte)Singleton<DaoManager>.Instance._propDao._propMap[_type]._refId;
                string name = Singleton<DaoManager>.Instance._roleDao._roleList.SingleOrDefault(d => d._roleId == roleId)._roleNameImg;
                roleName.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView", name + ".png");


                //设置角色大图片
                icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/role", Singleton<DaoManager>.Instance._roleDao._roleList.SingleOrDefault(d => d._roleId == roleId)._photoBig + ".png");

                icon.SetNativeSize();
            }
            else if (_type == UserConstant.PropType.CAR_GTR
                || _type == UserConstant.PropType.CAR_LBG
                || _type == UserConstant.PropType.CAR_BNFLN
                || _type == UserConstant.PropType.CAR_DZ
                || _type == UserConstant.PropType.CAR_BJD
                || _type == UserConstant.PropType.CAR_AE86
                || _type == UserConstant.PropType.CAR_F40
                || _type == UserConstant.PropType.CAR_BWM)
            {
                rect = Object.Instantiate(MonoSingleton<PrefabPool>.Instance.getPrefab("UI/Prefab/Pay/Award_Car"))
                .GetComponent<RectTransform>();
                UIHelper.setParent(rect.transform, awardTrans);

                //设置车名
                Image carName = rect.transform.Find("CarName").GetComponent<Image>();
                // Here _refId is a car id, used as the key into _mountDao._playerls for the name
                // icon.
                short carId = (short)Singleton<DaoManager>.Instance._propDao._propMap[_type]._refId;
                carName.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Pay/pay"
                    , Singleton<DaoManager>.Instance._mountDao._playerls[carId]._carIcon + ".png");
                carName.SetNativeSize();
                Transform carTransform = rect.transform.Find("CarMount");
                // The car model is shown in CarMount and advanced by onUpdate.
                _carExhibitionView = new CarExhibition(carTransform, 4);
                _carExhibitionView.changeCarByCarId(carId);
            }
            else if (UserConstant.PropType.CAR_SCROLL == _type)
            {
                rect = Object.Instantiate(MonoSingleton<PrefabPool>.Instance.getPrefab("UI/Prefab/Pay/Award"))
                .GetComponent<RectTransform>();
                UIHelper.setParent(rect.transform, awardTrans);

                Image icon = rect.transform.Find("Icon").GetComponent<Image>();
                Text num = rect.transform.Find("TextBg/Text").GetComponent<Text>();
                string fileName = Singleton<DaoManager>.Instance._propDao._propMap[_type]._icon;

                // A car scroll always uses this fixed icon and hides the count text.
                icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite(
                            "UI/Texture/MainScene/Main/mainViewUI", "zhuJie_zuHeKa.png");
                icon.SetNativeSize();

                num.gameObject.SetActive(false);
            }
            else
            {
                rect = Object.Instantiate(MonoSingleton<PrefabPool>.Instance.getPrefab("UI/Prefab/Pay/Award"))
                .GetComponent<RectTransform>();
                UIHelper.setParent(rect.transform, awardTrans);
                Image icon = rect.transform.Find("Icon").GetComponent<Image>();
                Text num = rect.transform.Find("TextBg/Text").GetComponent<Text>();

                // CAR is grouped with NORMAL, so non-car entries that share a dictionary with a
                // car still show their prop icon and an x count. UNKNOWN leaves icon and text as
                // in the prefab.
                if (_awradType == AwardType.NORMAL || _awradType == AwardType.CAR)
                {
                    string fileName = Singleton<DaoManager>.Instance._propDao._propMap[_type]._icon;
                    icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", fileName);
                    num.text = "x " + _awardNum;
                }
                else if (_awradType == AwardType.MOD)
                {
                    // For mod awards, the prop type is reinterpreted as a mod type and the int
                    // value as the mod id, so the text shows modData._text instead of a count.
                    ModConstant.ModType modType = (ModConstant.ModType)_type;
                    ModData modData = Singleton<BusinessManager>.Instance._modBiz.getModDataByTypeAndId(modType, (short)_awardNum);
                    // Wheels take _iconName; every other mod type takes _icon.
                    if (modData._modType == ModConstant.ModType.WHEEL)
                    {
                        icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/Mod/ModAtlas", modData._iconName + ".png");
                    }
                    else
                    {
                        icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/Mod/ModAtlas", modData._icon + ".png");
                    }
                    icon.SetNativeSize();

                    num.text = modData._text;
                }
            }


            float space = 0.0f;
            if (_totalCount == 1)
            {
                rect.transform.SetParent(awardTrans);
                Vector3 position = rect.transform.localPosition;
                Quaternion rotation = centerTrans.localRotation;
                position.Set(rotation.x, centerTrans.localRotation.y, centerTrans.localRotation.z);
            }
            else if (_totalCount % 2 == 0)
            {
                space = SPACE_EVN;
                if (_awradType == AwardType.CAR)
                {
                    space = SPACE_CAR;
                }

                rect.transform.parent = awardTrans;
                float offset = 0.0f;
                // Even count with space 140 and four items: indexes 0 and 1 get -210 and -70,
                // indexes 2 and 3 get 70 and 210.
                if (_idx < _totalCount / 2)
                {
                    offset = space * (_idx - _totalCount / 2 + 0.5f);
                }
                else if (_idx >= _totalCount / 2)
                {
                    offset = space * (_idx - _totalCount / 2 + 0.5f);
                }
                rect.GetComponent<RectTransform>().localPosition = new Vector3(
                    centerTrans.localRotation.x + offset, centerTrans.localRotation.y, centerTrans.localRotation.z);
            }
            else
            {
                space = SPACE_EVN;
                if (_awradType == AwardType.CAR)
                {
                    space = SPACE_CAR;
                }

                rect.transform.parent = awardTrans;
                float offset = 0.0f;
                // Odd counts put index 0 in the middle, the next indexes to the left and the rest
                // to the right. With five items at 140: 0, -140, -280, 140, 280.
                if (_idx > _totalCount / 2)
                {
                    offset = space * (_idx - _totalCount / 2);
                }
                else if (_idx <= _totalCount / 2)
                {
                    offset = -space * _idx;
                }
                rect.GetComponent<RectTransform>().localPosition = new Vector3(
                    centerTrans.localRotation.x + offset, centerTrans.localRotation.y, centerTrans.localRotation.z);
            }
        }
    }
}
