/*
 * Builds one stage card in the stage scroll view. It takes a pooled Stage prefab, parents it under
 * the level view's scroll container, and fills it from the stage table row at the card's list id
 * and from the player's progress entry for that stage. Drag and click events on the card's button
 * are forwarded to the parent StageScrollView, so dragging a card scrolls the list. The parent
 * also turns a scroll value into an x position and a scale; Drag adds to that value and
 * reStoreDrag sets it outright.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Race
{
    public class StageBtn
    {
        public Transform _stageBtnPrefab { get; private set; }
        /// <summary>
        /// Per-card settings read in init: list id, level icon name and the owning level view.
        /// </summary>
        public StageBtnInfo _stageBtnInfo;
        private byte _stageId;
        private StageData _stageData;
        private StageInfoEntity _stageInfoEntity;
        //关卡信息界面
        private StageInfoView _stageInfoView;

        private Transform _stageCont;
        private Button _stageBtn;
        private Text _competitionType;
        private Text _stageName;
        private Image _stageImg;
        private Image _ok;
        private Image _NoOk;
        private Image _allNew;
        private Image _stageTypeImg;
        public Image _stageFrame;
        private StageScrollView _parent;

        [HideInInspector]
        public RectTransform _rectTrans;
        /// <summary>
        /// Holds up to three star images, so a stage's star map must not have more than three
        /// entries.
        /// </summary>
        private Image[] _star = new Image[3];
        public Image _img;
        /// <summary>
        /// Running scroll value for this card; the parent's getPosition and getScale turn it into
        /// an x position and a scale.
        /// </summary>
        public float v;
        /// <summary>
        /// Scratch vectors written by Drag and reStoreDrag.
        /// </summary>
        private Vector3 p;
        private Vector3 s;
        /// <summary>
        /// Last scale the parent returned for the current v.
        /// </summary>
        public float sv;
        /// <summary>
        /// Button image colour as found in the prefab, saved in init.
        /// </summary>
        private Color _color;


        /// <summary>
        /// Position of the card in the parent's list; it is also appended to the prefab name.
        /// </summary>
        public int _idx;



        /// <summary>
        /// Order matters: children must be found and _stageData loaded before initStageTransform
        /// and initScrollViewInfor write to the card.
        /// </summary>
        public void init(StageBtnInfo stageBtnInfo, StageScrollView parent, int idx)
        {
            _stageBtnInfo = stageBtnInfo;
            _parent = parent;
            _idx = idx;

            _stageBtnPrefab = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Main/Stage").transform;

            _stageBtnPrefab.name = _stageBtnPrefab.name + "_" + idx;

            _stageCont = _stageBtnPrefab.Find("StageCont");
            _stageBtn = _stageBtnPrefab.Find("StageCont/Btn").GetComponent<Button>();
            _allNew = _stageBtnPrefab.Find("AllNew").GetComponent<Image>();
            _NoOk = _stageBtnPrefab.Find("NoOk").GetComponent<Image>();
            _ok = _stageBtnPrefab.Find("Ok").GetComponent<Image>();
            _stageTypeImg = _stageBtnPrefab.Find("StageCont/StageTypeImg").GetComponent<Image>();
            _competitionType = _stageBtnPrefab.Find("StageCont/CompetitionType/Text").GetComponent<Text>();
            _stageName = _stageBtnPrefab.Find("StageCont/StageName/Text").GetComponent<Text>();
            _rectTrans = _stageBtnPrefab.GetComponent<RectTransform>();

            _stageImg = _stageBtn.GetComponent<Image>();
            _color = _stageImg.color;
            _stageFrame = _stageBtnPrefab.Find("StageFrame").GetComponent<Image>();

            // All three status badges start hidden, and initScrollViewInfor turns on at most one.
            _ok.gameObject.SetActive(false);
            _NoOk.gameObject.SetActive(false);
            _allNew.gameObject.SetActive(false);

            //点击获取数据初始化界面
            UIHelper.BindButtonEvent(_stageBtn, EventTriggerType.PointerUp, refreshStageData);
            // Drag and click events go to the parent, so a drag that starts on a button still
            // scrolls the list.
            UIHelper.bindEvent(_stageBtn, EventTriggerType.BeginDrag, _parent.onBeginDrag);
            UIHelper.bindEvent(_stageBtn, EventTriggerType.Drag, _parent.onDrag);
            UIHelper.bindEvent(_stageBtn, EventTriggerType.EndDrag, _parent.onEndDrag);
            UIHelper.bindEvent(_stageBtn, EventTriggerType.PointerClick, _parent.onPointerClick);

            //parent
            UIHelper.setParent(_stageBtnPrefab.transform, stageBtnInfo._levelView._carScrollView);

            _stageData = DaoManager.Instance._stageDao._stageList[stageBtnInfo._listId];

            //设置第一个transform参数
            initStageTransform();

            initScrollViewInfor();

        }
        private void initScrollViewInfor()
        { 
            int starCount = 0;
            _stageId = _stageData._stageID;
            // Progress entries are stored by stage ID minus one, so stage 1 is entry 0.
            _stageInfoEntity = EntityManager.Instance._stageEntity._stageInfoList[_stageId - 1];  //初始化界面
            _stageName.text = _stageData._name;

            //获得亮星个数
            for (int i = 0; i < _stageInfoEntity._gainStarMap.Count; i++)
            {
                // Star images are found as StarBg i / Star i, and gained stars are counted by byte
                // keys 0, 1 and 2.
                _star[i] = _stageBtnPrefab.Find("StageCont/StarBg" + i + "/Star" + i).GetComponent<Image>();
                if (_stageInfoEntity._gainStarMap[Convert.ToByte(i)])
                {
                    starCount++;
                }
            }

            //设置亮星个数
            for (int i = 0; i < starCount; i++)
            {
                // Lights the first starCount stars regardless of which keys were gained. For
                // example, a map {0:true, 1:false, 2:true} gives a count of 2 and lights stars 0
                // and 1.
                _star[i].gameObject.SetActive(true);
            }

            // The icon name is the competition type's name plus ".png"; a type missing from
            // stageTypeImg gives null, so only ".png" is passed.
            _stageTypeImg.sprite = TextureAtlasManager.Instance.loadAtlasSprite("UI/Texture/MainScene/Level/chooseStageUI", stageTypeImg(_stageData._competitionType) + ".png");

            // Badge rules: a locked stage shows NoOk and grays the card content. An unlocked new
            // stage shows AllNew. An unlocked, not new stage with star 0 gained shows Ok;
            // otherwise no badge appears.
            if (_stageInfoEntity._isUnlock)
            {
                if (_stageInfoEntity._isNew)
                {
                    _allNew.gameObject.SetActive(true);

                }
                else if (_stageInfoEntity._gainStarMap[0] == true)
                {
                    _ok.gameObject.SetActive(true);
                }
            }
            else
            {
                _NoOk.gameObject.SetActive(true);
                ShaderManager.Instance.openGrayEffect(_stageCont, true, false);
            }
        }
        /// <summary>
        ///  图片资源地址
        /// </summary>
        /// <param name="stageType"></param>
        /// <returns></returns>
        private string stageTypeImg(StageConstant.CompetitionType stageType)
        {
            // Maps each listed competition type to its icon name; any other type returns null.
            string str = null;
            switch (stageType)
            {
                case StageConstant.CompetitionType.CLASICAL:
                    str = "xuanGuan_jingSuSaiTuBiao";
                    break;
                case StageConstant.CompetitionType.TIME:
                    str = "xuanGuan_anQuanSaiTuBiao";
                    break;
                case StageConstant.CompetitionType.KNOCKOUT:
                    str = "xuanGuan_taoTaiSaiTuBiao";
                    break;
                case StageConstant.CompetitionType.PURSUIT:
                    str = "xuanGuan_zhuiZhuSaiTuBiao";
                    break;
                case StageConstant.CompetitionType.ITEM:
                    str = "xuanGuan_daoJuTuBiao";
                    break;
                default:
                    break;

            }
            return str;
        }

        /// <summary>
        /// 设置初始的位置参数
        /// </summary>
        private void initStageTransform()
        {
            // The card picture comes from the level icon name plus ".jpg"; the type label comes
            // from the stage row.
            _stageImg.sprite = TextureAtlasManager.Instance.loadAtlasSprite("UI/Texture/MainScene/Level/stage_pic", _stageBtnInfo._levelIcon + ".jpg");
            _competitionType.text = _stageData._typeName;
        }

        private void refreshStageData(BaseEventData eventData)
        {
        }

        /// <summary>
        /// Adds value to the running scroll value, then moves the card to the parent's x for it; y
        /// and z keep the current local position.
        /// </summary>
        public void Drag(float value)
        {
            v += value;

            p = _rectTrans.localPosition;
            p.x = _parent.getPosition(v);
            _rectTrans.localPosition = p;
            sv = _parent.getScale(v);
            s.x = sv;
        }

        /// <summary>
        /// Same as Drag but sets the scroll value outright; the parameter shadows the field, hence
        /// this.v.
        /// </summary>
        public void reStoreDrag(float v)
        {
            this.v = v;

            p = _rectTrans.localPosition;
            p.x = _parent.getPosition(v);
            _rectTrans.localPosition = p;
            sv = _parent.getScale(v);
            s.x = sv;
        }
    }
}
