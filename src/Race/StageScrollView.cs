/*
 * Drives a horizontal carousel of stage buttons in which every button holds a value v, spaced
 * _addValue apart, that getPosition, getScale and getApa map through the curves cached here. Drags
 * shift all values together, and a release, tap or arrow press starts an animation that
 * moveAnimation advances frame by frame until the row rests on a slot. When that animation
 * finishes, MoveEnd fires handleEvent, which highlights the centered button, refreshes LevelView
 * and re-arms the arrow buttons. intiScrollView must run before any other call, since it builds
 * the buttons and caches the curves and UI references.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RENRELOR;
namespace Race
{
    public class StageScrollView
    {
        private List<StageBtn> _itemList = new List<StageBtn>();
        private RectTransform _rectOfScrollView;
		private float _width = 1100f;
		private float _maxScale=1f;
        public LevelView _levelView;
        private Transform _scrollView;
        private AnimationCurve _positionCurve;
        private AnimationCurve _scaleCurve;
        private AnimationCurve _apaCurve;
        private Vector2 _startPoint;
        private Vector2 _addVect;
        /// <summary>
        /// True while moveAnimation still has part of _addV left to apply; drag start and arrow
        /// clicks clear it.
        /// </summary>
        private bool _anim = false;//最后一下转动效果
        /// <summary>
        /// Total v shift the running animation must apply; _vTotal holds how much has been applied
        /// so far.
        /// </summary>
        private float _addV = 0;
        /// <summary>
        /// Signed speed per second: ±1 for animToEnd, ±100 for toCell.
        /// </summary>
        private float _vk;
        private float _currentV;
        private float _vTotal;
        private float _vT;
        private float _v1;
        private float _v2;
        private float _startTime = 0;
        private float _startValue = 0.1f;   //最初的偏移量
        private float _addValue = 0.2f;     //每个格子移动加速度
        private float _vMin = 0.1f;         //最小区域
        private float _vMax = 0.9f;         //最大区域
        private float _animSpeed = 1;
        private float running_time = 0;
        public StageBtn Current;
        private List<StageBtn> _gotoFirstItemList = new List<StageBtn>();
        private List<StageBtn> GotoLaserItems = new List<StageBtn>();
        private List<StageData> _stageList = DaoManager.Instance._stageDao._stageList;
        private List<StageBtn> _sortValueList = new List<StageBtn>();
        private float _v = 0;
        private UnityEngine.UI.Button _rightBtn;
        private UnityEngine.UI.Button _leftBtn;
        private StageBtn _btn;
        private bool _preventClick = false;
        private int _index;
        private List<Vector3> _xOfLastBtnList=new List<Vector3>();



        public delegate void CallBack();
        public delegate void CallBack<T>(T t);
        public delegate void CallBack<T, V>(T t, V v);
        public delegate void CallBack<T, V, U>(T t, V v, U u);
        public event CallBack<StageBtn> MoveEnd;


        /// <summary>
        /// Subscribed to MoveEnd, so it runs once per finished animation: it moves the highlight
        /// frame from the previous button to the new one and sets _preventClick true so the arrow
        /// handlers respond again.
        /// </summary>
        public void handleEvent(StageBtn item)
        {
            if (_btn != null)
            {
                _btn._stageFrame.gameObject.SetActive(false);
            }
            _levelView.refreshStageInfo(item._stageBtnInfo._listId);
            _btn = item;
            _btn._stageFrame.gameObject.SetActive(true);
            _preventClick = true;
            isShowLeftOrRightBtn();
        }
        //init
        public void intiScrollView(LevelView levelView)//first time
        {
            this._levelView = levelView;
            this.MoveEnd += handleEvent;
            this._scrollView = this._levelView._viewObj.Find("Bg/Mask/ScrollView");
            _rectOfScrollView = this._scrollView.GetComponent<RectTransform>();
            _leftBtn = _levelView._viewObj.Find("Bg/Left").GetComponent<UnityEngine.UI.Button>();
            _rightBtn = _levelView._viewObj.Find("Bg/Right").GetComponent<UnityEngine.UI.Button>();
            UIHelper.addListener(_leftBtn,new UnityEngine.Events.UnityAction(clickLeftBtn));
            UIHelper.addListener(_rightBtn,new UnityEngine.Events.UnityAction(clickRightBtn));


			// Keyframe data parsed into the position curve; getPosition scales its output by
			// _width.
			string CurveData="0.000123295,-0.5000317,3.336288,3.336288,10;0.1500003,1.184476E-06,3.336288,1.428553,21;0.8500097,1.000001,1.428553,3.3311,21;1.000133,1.500076,3.3311,3.3311,10";
			this._positionCurve=XDParseUtil.parseAnimationCurve(CurveData);

			// Reuses a "Drag" object in the scene if present, otherwise takes one from the prefab
			// pool, only to read curves from its ICurve component.
			GameObject tempObj = GameObject.Find ("Drag");
			if (tempObj == null) {
				tempObj = MonoSingleton<PrefabPool>.Instance.getObject ("UI/Prefab/MainScene/Garage/Drag");
			}
			ICurve commonCurve = tempObj.GetComponentInChildren<ICurve> ();
			this._scaleCurve = commonCurve.returnScaleCurve ();
			this._apaCurve = commonCurve.returnScaleCurve ();

			for (int i = 0; i < _stageList.Count; i++) {
				StageBtnInfo itemDef = new StageBtnInfo ();
				itemDef._levelView = levelView;
				itemDef._listId = i;
				itemDef._levelIcon = _stageList [i]._levelIcon;
				itemDef._name = _stageList [i]._name;
				itemDef._competitionType=_stageList[i]._competitionType;
				StageBtn it = new StageBtn ();
				it.init (itemDef, this, i);
				_itemList.Add (it);
				it.Drag (_startValue + i * _addValue);
				// Keeps the highest-index button so far whose v is under 0.55.
				if (it.v - 0.5 < 0.05f)
					Current = it;
			}
            // With fewer than five children _vMax becomes 0.1 + 4 × 0.2 = 0.9; otherwise it grows
            // with the child count.
            if (_rectOfScrollView.childCount < 5)
            {
                _vMax = _startValue + 4 * _addValue;
            }
            else
            {
                _vMax = _startValue + (_rectOfScrollView.childCount-1)*_addValue;
            }
            Current = getCurStageBtn();
            // move2Item calls toCell, which runs one update immediately; MoveEnd is then fired
            // here as well, so handleEvent highlights Current even if that update did not finish
            // the move.
            move2Item(Current);
            if(MoveEnd!=null)
            MoveEnd(Current);
			_levelView.initStageInfo (Current._stageBtnInfo._listId);
			_preventClick = true;
        }

        private StageBtn getCurStageBtn()
        {
            // Converts the 1-based unlocked stage number to a list index, so stage 1 maps to
            // _itemList[0].
            return _itemList[BusinessManager.Instance._stageBiz.getCurUnlockMaxStage() - 1];
        }

        //拖拽开始
        public void onBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            _startPoint = eventData.position;
            _addVect = Vector3.zero;
            _anim = false;
        }

        //拖拽
        public void onDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            _addVect = eventData.position - _startPoint;
            // Pointer motion is converted to v units: 110 pixels of motion shifts every button by
            // 0.1, half a slot.
            _v = eventData.delta.x*1/_width;
            // Stops dragging further once item 0 is right of center while moving right, or item 11
            // is left of center while moving left.
            if ((_itemList[0].v > 0.5f && _v > 0) || (_itemList[11].v < 0.49 && _v < 0)) {
                return;
            }
            for(int i = 0; i < _itemList.Count; i++)
            {
                _itemList[i].Drag(_v);
            }
        }

        //拖拽结束
        public void onEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if ((_itemList[0].v > 0.5f && _v > 0) || (_itemList[11].v < 0.5f && _v < 0))
            {
                return;
            }
            float addV=0;
            // Snaps using the first button at or past _vMin. Example: v = 0.33 gives vx ≈ 0.03; a
            // rightward drag adds 0.17 to land on 0.5, a leftward one adds −0.03 to land on 0.3.
            for (int i = 0; i < _itemList.Count; i++)
            {
                if(_itemList[i].v >= _vMin)
                {
                    float vx = (_itemList[i].v-_vMin)%_addValue;
                    if(_addVect.x >= 0)
                    {
                        addV = _addValue-vx;
                    }
                    else
                    {
                        addV = vx*-1;
                    }
                    break;
                }
            }
            this._addVect = Vector3.zero;
            animToEnd(addV);
            AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
        }

        //开始移动
        public void onPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Only a press that moved at most one pixel since the last drag start counts as a
            // click.
            if (_addVect.sqrMagnitude <= 1)
            {
                GameObject tempObj = eventData.pointerPressRaycast.gameObject;
                float posX = tempObj.GetComponent<RectTransform>().position.x;
                float addV=0;
                // The tapped button's world x picks the step: left side brings it one slot right,
                // right side one slot left, center or any other x gives 0, which animToEnd
                // ignores.
                if (-5f < posX && posX < -2f)   
                {  
                    addV = _addValue;                
                }
                if (-1f < posX && posX < 1f)
                {
                    addV = 0;
                }
                if (2f < posX && posX < 5f)
                {
                    addV = -1 * _addValue;
                }
                animToEnd(addV);
                AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
            }            
        }

        private void move2Item(StageBtn btn)
        {
            // Turns the list index into a 1-based slot count from the center slot 3. Example:
            // index 5 gives 6, so rightMove(3) shifts every v by −0.6 and that button moves from
            // 1.1 to 0.5.
            int btnIdx = btn._stageBtnInfo._listId + 1;
            if (3 > btnIdx)
            {
                leftMove(3 - btnIdx);
            }
            else if (3 < btnIdx)
            {
                rightMove(btnIdx - 3);
            }
        }

        private void leftMove(int moveTimes)
        {
            toCell(_addValue * moveTimes);
        }

        private void rightMove(int moveTimes)
        {
            toCell(-_addValue * moveTimes);
        }

        /// <summary>
        /// Hides the left arrow on the first button and the right arrow on the button with _idx 11.
        /// </summary>
        private void isShowLeftOrRightBtn()
        {
            if (_btn._idx == 0)
            {
                this._leftBtn.gameObject.SetActive(false);
            }
            else
            {
                this._leftBtn.gameObject.SetActive(true);
            }
            if(_btn._idx == 11)
            {
                this._rightBtn.gameObject.SetActive(false);
            }
            else
            {
                this._rightBtn.gameObject.SetActive(true);
            }
        }

        private void clickLeftBtn()
        {
            // Acts only after handleEvent re-armed it, and clears the flag so repeated presses are
            // ignored until the next MoveEnd.
            if (this._preventClick)
            {
                if (_btn._idx == 0)
                {                    
                    return;
                }
                _anim = false;
                float addV = _addValue;
                _preventClick = false;
                animToEnd(addV);
            }
        }

        private void clickRightBtn()
        {
            if (_preventClick)
            {
                if (_btn._idx == 11)
                {
                    return;
                }
                _anim = false;
                float addV = -_addValue;
                _preventClick = false;
                animToEnd(addV);
            }
        }

        //get
        public float getApa(float v)
        {
            return this._apaCurve.Evaluate(v);
        }

        public float getPosition(float v)
        {
            return this._positionCurve.Evaluate(v)*_width;
        }

        public float getScale(float v)
        {
            return this._scaleCurve.Evaluate(v)*_maxScale;
        }

        public void lateUpdate()
        {
            // Each button with v in [0.1, 0.9] is inserted after all buttons whose sv is not
            // larger, giving ascending sv order with ties kept in list order; sibling indices then
            // follow that order, so higher sv draws later and on top.
            for(int i = 0; i < _itemList.Count; i++)
            {
                if(_itemList[i].v >= 0.1f && _itemList[i].v <= 0.9f)
                {
                    _index = 0;
                    for (int j = 0; j < _sortValueList.Count; j++)
                    {
                        if (_itemList[i].sv >= _sortValueList[j].sv)
                        {
                            _index = j + 1;
                        }
                    }
                    _sortValueList.Insert(_index, _itemList[i]);
                }
            }
            for(int i = 0; i < _sortValueList.Count; i++)
            {
                _sortValueList[i]._rectTrans.SetSiblingIndex(i);
            }
            _sortValueList.Clear();
        }

        /// <summary>
        /// Fast jump used for the initial positioning: at speed 100 a 16 ms frame covers 1.6,
        /// enough to clamp a 0.6 move and finish it in the upDate call made here.
        /// </summary>
        public void toCell(float k)
        {
            _addV = k;
            if (_addV > 0)
            {
                _vk = 100f;
            }
            else if(_addV < 0)
            {
                _vk = -100f;
            }
            else
            {
                return;
            }
            _vTotal = 0;
            _anim = true;
            upDate();
        }

        /// <summary>
        /// Only arms the animation; later upDate calls run it. At speed 1, one slot (0.2) takes
        /// about 0.2 seconds.
        /// </summary>
        public void animToEnd(float k)
        {
            _addV = k;
            if (_addV > 0)
            {
                _vk = 1f;
            }
            else if (_addV < 0)
            {
                _vk = -1f;
            }
            else
            {
                return;
            }
            _vTotal = 0;
            _anim = true;
        }

        public void upDate()
        {
            moveAnimation();
            reStore();
        }

        /// <summary>
        /// If the row has been pushed past either end, resets all values so the end button sits
        /// exactly at 0.5 and the rest stay 0.2 apart.
        /// </summary>
        private void reStore()
        {
            if (_itemList[0].v > 0.5)
            {
                float resetV = 0.5f;
                for (int i = 0; i < _itemList.Count; i++)
                {
                    _itemList[i].reStoreDrag(resetV);
                    resetV += _addValue;
                }
            }
            if(_itemList[11].v < 0.5)
            {
                float resetV = 0.5f;
                for(int i = _itemList.Count-1; i >= 0; i--)
                {
                    _itemList[i].reStoreDrag(resetV);
                    resetV -= _addValue;
                }
            }
        }

        private void moveAnimation()
        {
            if (_anim)
            {
                _currentV = Time.deltaTime * _animSpeed * _vk;
                _vT = _vTotal + _currentV;
                // Clamps the last step so the total equals _addV exactly. Example: _addV 0.2,
                // _vTotal 0.19 and a 0.016 step give 0.206, so only 0.01 is applied.
                if (_vk > 0 && _vT >= _addV)
                {
                    _anim = false;
                    _currentV = _addV - _vTotal;
                }
                if(_vk < 0 && _vT <= _addV)
                {
                    _anim = false;
                    _currentV = _addV - _vTotal;
                }
                for(int i = 0; i < _itemList.Count; i++)
                {
                    _itemList[i].Drag(_currentV);
                    if (_itemList[i].v - 0.5 < 0.05f)
                        Current = _itemList[i];
                }
                _vTotal = _vT;
                if (!_anim)
                {
                    if (MoveEnd != null)
                        MoveEnd(Current);
                }
            }
        }
    }
}
