/*
 * Runs the tutorial each frame. update hands every group whose unlock conditions all hold to the
 * guide business layer. When no group is current, it takes the first entry of the waiting list and
 * starts step 0 through next. Each step type starts a coroutine that polls until its named UI
 * objects exist, then highlights them with their own top-sorted Canvas and hooks a close handler
 * to their buttons. That handler removes the hooks and calls next, so each closed step moves
 * exactly one step forward. Past the last step, next finishes the group, resumes the race and
 * clears _curGuide. All shared progress lives in EntityManager's _guideEnity record and in the
 * lists held here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Race
{
    public class GuideProcess
    {
        /// <summary>
        /// DaoManager and GuideManager both read this flag: when it is false no tutorial groups are
        /// loaded and no GuideProcess is created.
        /// </summary>
        public static bool IS_HAS_GUIDE = true;
        /// <summary>
        /// This flag is checked only after the wait of a delayed first step; if it is true then,
        /// the step is never shown and the group is dropped. It is reset to false after every
        /// delayed wait.
        /// </summary>
        public static bool isBreak = false;
        public static bool isRestart = false;
        /// <summary>
        /// This guards init so the GuideView is built only once, the first time a step is shown.
        /// </summary>
        private bool _isInit = false;
        /// <summary>
        /// When true, next skips straight to the finish branch without calling finishCur again;
        /// updateGuide clears it when a new group starts.
        /// </summary>
        private bool _isFinish = false;
        /// <summary>
        /// 当前引导界面
        /// </summary>
        public GuideView _guideView;
        /// <summary>
        /// 当前高亮UI
        /// </summary>
        private List<GameObject> _curHigh = new List<GameObject>();
        /// <summary>
        ///  //当前对话UI
        /// </summary>
        private List<UnityEngine.UI.Button> _btnObj = new List<Button>();
        private List<Component> _addedComp = new List<Component>();
        /// <summary>
        ///  //当前重置UI
        /// </summary>
        private List<UnityEngine.UI.Image> _unenble = new List<Image>();
        /// <summary>
        ///  //当前重置UI
        /// </summary>
        private List<bool> _isUnble = new List<bool>();
        /// <summary>
        /// 重置的UI
        /// </summary>
        public List<GameObject> _repeatObj = new List<GameObject>();
        /// <summary>
        /// 等待次数
        /// </summary>
        public bool _hasNumber = false;
        /// <summary>
        /// This is the target for a CONDITION step: while _hasNumber is true, checkNumber ends the
        /// step on the first frame that getModByLottery reaches _num. For example, with _number 3
        /// the step ends once the value is 3 or more, or earlier if a highlighted button is
        /// clicked.
        /// </summary>
        public int _num = 0;
        /// <summary>
        /// Records that this process sent the pause event, so remuse sends the resume event exactly
        /// once and only after a pause.
        /// </summary>
        private bool isPause;
        /// <summary>
        /// 初始化
        /// </summary>
        public void init()
        {
            if (_isInit)
            {
                return;
            }
            _guideView = new GuideView();
            _isInit = true;
        }
        /// <summary>
        /// 获取下一步引导
        /// </summary>
        public void next()
        {
            // The index is read before it is incremented, so id is the step to show now and
            // _curStepId already points to the one after it. For example, in a group of 3 steps,
            // calls with id 0, 1 and 2 show steps and the fourth call, with id 3, finishes the
            // group.
            int id = Singleton<EntityManager>.Instance._guideEnity._curStepId;
            GuideInfo guideInfo = Singleton<EntityManager>.Instance._guideEnity._curGuide;
            Singleton<EntityManager>.Instance._guideEnity._curStepId++;
            if (!_isFinish && guideInfo != null && (id < guideInfo._guide.Count))
	        {
                D.c("步骤：" + id);
		        if( guideInfo._guide[id] == null)
		        {
			        Debug.Log(1);
		        }
                // Only the first step of a group honours a DeleyTime condition; every later step
                // is shown at once.
                if (id == 0 && hasDelayCondition(guideInfo))
		        {
                    CoroutineTool.startCoroutine(ShowHightLight(guideInfo._guide[id], getDelayTime(guideInfo)));
		        }
		        else
		        {
                    ShowHightLight(guideInfo._guide[id]);
		        }
	        }
	        else
	        {
                // The finish branch also runs when next is called after the group ended, because
                // guideInfo is then null; the _isFinish check makes finishCur run only once per
                // group.
                if(!_isFinish)
                {
                    Singleton<BusinessManager>.Instance._guideBiz.finishCur();
                }
                remuse();
		        _isFinish = true;
		        _guideView.closeType();
		        _guideView.showMask(false);
                Singleton<EntityManager>.Instance._guideEnity._curGuide = null;
	        }
        }

        /// <summary>
        /// Returns true if any condition in the group has type DeleyTime, and false for an empty
        /// condition list.
        /// </summary>
        public bool hasDelayCondition(GuideInfo guideInfo)
        {
            bool delay = false;
            for (int i = 0; i < guideInfo._condition.Count; i++)
            {
                if (guideInfo._condition[i]._type == ConditionType.DeleyTime)
                {
                    delay = true;
                }
            }
            return delay;
        }

        /// <summary>
        /// When a group is given, the race is paused only if one of its conditions is GameSatate
        /// with a first parameter of 2, and the event is sent once for each such condition. Without
        /// a group, it pauses when the recorded game state is RACING.
        /// </summary>
        public void pause(GuideInfo guideInfo)
        {
            if(guideInfo != null)
            {
                for (int i = 0; i < guideInfo._condition.Count; i++)
                {
                    if (guideInfo._condition[i]._type == ConditionType.GameSatate &&
                        guideInfo._condition[i]._param[0] == 2)
                    {
                        Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RACE, 10404));
                        isPause = true;
                    }
                }
                // This return means the RACING check is used only when the group is null.
                return;
            }
            if (Singleton<EntityManager>.Instance._guideEnity._gameState == RaceControllerBase.GAMESTATE.RACING)
            {
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RACE, 10404));
                isPause = true;
            }
        }

        /// <summary>
        /// Sends the resume event only when this process paused the race, so calling it at other
        /// times does nothing.
        /// </summary>
        public void remuse()
        {
            if (isPause)
            {
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RACE, 10405));
                isPause = false;
            }  
        }

        /// <summary>
        /// 每一帧更新
        /// </summary>
        public void update()
        {
            // With no unfinished stages and a guide type of 0, the whole update is skipped,
            // including the view's own update.
            if (Singleton<EntityManager>.Instance._guideEnity._unfinish.Count == 0 &&
                Singleton<EntityManager>.Instance._guideEnity._guideType == 0)
            {
                return;
            }
            // The order matters: first unlocked groups are offered, then a group is started if
            // none is current, then the lottery count is checked, and finally the view is ticked.
            addGuide();
            updateGuide();
            checkNumber();
            if (_guideView != null)
            {
                _guideView.update();
            }
        }

        private void checkNumber()
        {
            if (_hasNumber && Singleton<BusinessManager>.Instance._modBiz.getModByLottery() >= _num)
            {
                number();
            }
        }
        /// <summary>
        /// 升级匹配引导组
        /// </summary>
        private void addGuide()
        {
            // A group is offered only when every one of its conditions passes unlock, and checking
            // stops at the first failure, so a group with no conditions always passes. This runs
            // every frame, so addWaitGuide receives the same group again on each frame while it
            // stays in _unFinishMap and its conditions still hold.
            for (int i = 0; i < Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Count; i++)
            {
                GuideInfo guideInfo = Singleton<EntityManager>.Instance._guideEnity._unFinishMap[i];
                bool beUnlock = true;
                for (int j = 0; j < guideInfo._condition.Count; j++)
                {
                    if (!Singleton<BusinessManager>.Instance._guideBiz.unlock(guideInfo._condition[j]))
                    {
                        beUnlock = false;
                        break;
                    }
                }
                if (beUnlock)
                {
                    D.c("添加引导组:" + guideInfo._guideId);
                    Singleton<BusinessManager>.Instance._guideBiz.addWaitGuide(guideInfo);
                }
            }
        }

        private void updateGuide()
        {
            // A new group starts only when none is current; the step index goes back to 0 and
            // _isFinish is cleared before next shows step 0.
            if (Singleton<EntityManager>.Instance._guideEnity._curGuide == null && Singleton<EntityManager>.Instance._guideEnity._waitMap.Count > 0)
            {
                _isFinish = false;
                Singleton<EntityManager>.Instance._guideEnity._curGuide = Singleton<EntityManager>.Instance._guideEnity._waitMap[0];
                Singleton<EntityManager>.Instance._guideEnity._curStepId = 0;
                D.c("当前引导组:" + Singleton<EntityManager>.Instance._guideEnity._curGuide._guideId);
                next();
            }
        }

        /// <summary>
        /// Returns the first parameter of the last DeleyTime condition, read as seconds, or 0 if
        /// there is none; for example, a parameter of 2 gives a 2-second wait.
        /// </summary>
        private float getDelayTime(GuideInfo guideInfo)
        {
            float delayTime = 0;
            for (int i = 0; i < guideInfo._condition.Count; i++)
            {
                if(guideInfo._condition[i]._type == ConditionType.DeleyTime)
                {
                    delayTime = guideInfo._condition[i]._param[0];
                }
            }
            return delayTime;
        }

        /// <summary>
        /// 设置高亮
        /// </summary>
        private IEnumerator ShowHightLight(GuideData hight,float time)
        {
            // The break check happens after the wait, so a break requested during the delay still
            // stops the step.
            yield return new WaitForSeconds(time);
            if (isBreak == false)
            {
                ShowHightLight(hight);
            }
            else
            {
                // The break path ends the group like the finish branch of next does, but it does
                // not call finishCur or closeType.
                remuse();
                _isFinish = true;
                if (_guideView != null)
                {
                    _guideView.showMask(false);
                }
                Singleton<EntityManager>.Instance._guideEnity._curGuide = null;
            }
            isBreak = false;
        }

        /// <summary>
        /// 设置高亮
        /// </summary>
        private void ShowHightLight(GuideData hight)
        {
            // The pause is applied before init, so the race is already paused when a step that
            // builds the view for the first time is shown.
            pause(Singleton<EntityManager>.Instance._guideEnity._curGuide);
            init();
            // Types that wait for UI start a coroutine, while POP and NEXTSTAGE act at once and
            // call next themselves. A type with no case here starts nothing, and nothing in this
            // class then calls next for that step.
            switch (hight._type)
            {
                case GuideType.DIALOGUE:
                    CoroutineTool.startCoroutine(showConver(hight));
                    return;
                case GuideType.STRONG:
                    CoroutineTool.startCoroutine(hardFindUI(hight));
                    return;
                case GuideType.SOFT:
                    CoroutineTool.startCoroutine(softFindUI(hight));
                    return;
                case GuideType.TIP:
                    CoroutineTool.startCoroutine(showTip(hight));
                    return;
                case GuideType.POP:
                    popView(hight);
                    return;
                case GuideType.CONDITION:
                    CoroutineTool.startCoroutine(hasCondition(hight));
                    return;
                case GuideType.NEXTSTAGE:
                    loadNextLevel();
                    return;

            }
        }

        /// <summary>
        /// If unfinished stages remain, this builds race data for the first one, posts it, switches
        /// audio and loads the race scene; otherwise it loads the main scene. next runs right after
        /// the load is requested, without waiting for the scene.
        /// </summary>
        private void loadNextLevel()
        {
            if (Singleton<EntityManager>.Instance._guideEnity._unfinish.Count > 0)
            {
                NotificationCenter.getInstance().notify(601, RaceControllerBase.GAMESTATE.NOTMATH);
                D.c("加载下一关新手引导");
                RaceDataPVE data = Singleton<BusinessManager>.Instance._raceBiz.initTextbook(Singleton<EntityManager>.Instance._guideEnity._unfinish[0]);
                NotificationCenter.getInstance().postMessage(405, Singleton<BusinessManager>.Instance._raceBiz.testData);
                NotificationCenter.getInstance().postMessage(11, data);
                SceneManager.GetInstance().LoadScene(SceneType.RACESCENE, false);
                AudioManager.Instance.stop(2);
                AudioManager.Instance.play(AudioManager.SOUND_CAR_START);
            }
            else
            {
                SceneManager.GetInstance().LoadScene(SceneType.MAINSCENE, false);
            }
            next();
        }

        /// <summary>
        /// This polls every 0.1 seconds until the UI is found. It then plays the step's animation
        /// and hooks number to the found buttons without binding it to the view. Finally it arms
        /// _hasNumber, so either a click or the count in checkNumber can end the step.
        /// </summary>
        private IEnumerator hasCondition(GuideData guide)
        {
            while(!isFindAll(guide._highLight, guide._btn, guide._unenble))
            {
                yield return new WaitForSeconds(0.1f);
                D.c("寻找中...");
            }
            _guideView.playAni(guide._ani,guide._aniPos);
            hightAndAddEvent(new UnityAction(number), false);
            _hasNumber = true;
            _num = guide._number;
            _guideView.showMask(true);
        }

        /// <summary>
        /// _hasNumber is cleared first so checkNumber cannot call this method again before the step
        /// changes.
        /// </summary>
        private void number()
        {
            _hasNumber = false;
            _num = 0;
            _guideView.hideAni();
            callOffHightAndAddEvent(new UnityAction(number));
            next();
        }

        /// <summary>
        /// Views 301 and 102 are opened with a bundle whose VIEWNAME is MAINVIEW, and every other
        /// view is opened without one. In both cases the step advances at once.
        /// </summary>
        private void popView(GuideData guide)
        {
            if(guide._viewID == 301 || guide._viewID == 102)
            {
                Bundle bundle = new Bundle();
                bundle.Putstring("VIEWNAME", "MAINVIEW");
                Singleton<ViewManager>.Instance.getView((ViewConstant.ViewId)guide._viewID, bundle);
            }
            else
            {
                Singleton<ViewManager>.Instance.getView((ViewConstant.ViewId)guide._viewID);
            }
            next();
        }

        /// <summary>
        /// A STRONG step can be closed only from the highlighted buttons, because add is false and
        /// the handler is not bound to the view. The search waits 0.1 seconds between attempts, and
        /// one end-of-frame wait follows before anything is drawn.
        /// </summary>
        private IEnumerator hardFindUI(GuideData guide)
        {
            
            while (!isFindAll(guide._highLight, guide._btn, guide._unenble))
            {
                yield return new WaitForSeconds(0.1f);
                D.c("寻找中...");
            }

            yield return new WaitForEndOfFrame();
            if (guide._isHasDialogue)
            {
                _guideView.showHard(guide._presonPos, guide._presonSca, guide._presonRotation, guide._dialoguePos, guide._dialogueSca, guide._textPos, guide._info);
            }
            repeat(guide);
            if (guide._isPoint)
            {
                _guideView.showPoint(guide._offset, guide._scale);
            }
            
            hightAndAddEvent(new UnityAction(hardClose), false);
            _guideView.showMask(true);
        }

        /// <summary>
        /// callOffHightAndAddEvent must run before next, because it empties the shared lists that
        /// the next step's search fills again.
        /// </summary>
        private void hardClose()
        {
            callOffHightAndAddEvent(new UnityAction(hardClose));
            _guideView.closeAll();
            destroyRepeat();
            next();
        }

        /// <summary>
        /// This matches hardFindUI, except that the handler is also bound to the view's event and
        /// its top event, so the step can close from those as well as from the highlighted buttons.
        /// </summary>
        private IEnumerator softFindUI(GuideData guide)
        {
            while (!isFindAll(guide._highLight,guide._btn, guide._unenble))
            {
                D.c("寻找中...");
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForEndOfFrame();
            if (guide._isHasDialogue)
            {
                _guideView.showHard(guide._presonPos, guide._presonSca, guide._presonRotation, guide._dialoguePos, guide._dialogueSca, guide._textPos, guide._info);
            }
            repeat(guide);
            if (guide._isPoint)
            {
                _guideView.showPoint(guide._offset, guide._scale);
            }
            hightAndAddEventForSoft(new UnityAction(softClose), true);
            _guideView.showMask(true);
        }

        /// <summary>
        /// The top event has to be unbound here, because callOffHightAndAddEvent removes only the
        /// button listeners and the view's normal event.
        /// </summary>
        private void softClose()
        {
            callOffHightAndAddEvent(new UnityAction(softClose));
            _guideView.unBindTopEvent(new UnityAction(softClose));
            _guideView.closeAll();
            destroyRepeat();
            next();
        }

        /// <summary>
        /// This polls every frame rather than every 0.1 seconds. _isHasGray is passed to the mask
        /// along with true.
        /// </summary>
        private IEnumerator showTip(GuideData guide)
        {
            while (!isFindAll(guide._highLight, guide._btn, guide._unenble))
            {
                D.c("寻找中...");
                yield return new WaitForEndOfFrame();
            }
            if (guide._isPoint)
            {
                _guideView.showPoint(guide._offset, guide._scale);
            }
            repeat(guide);
            hightAndAddEventForSoft(new UnityAction(tip), true);
            _guideView.setTipInfo(guide._infoOffset, guide._info);
            _guideView.showMask(true, guide._isHasGray);
        }

        private void tip()
        {
            callOffHightAndAddEvent(new UnityAction(tip));
            _guideView.unBindTopEvent(new UnityAction(tip));
            _guideView.closeAll();
            destroyRepeat();
            next();
        }

        /// <summary>
        /// The close handler is bound before the copies and the dialogue are set up, and the text
        /// is shown or hidden according to _isHasText.
        /// </summary>
        private IEnumerator showConver(GuideData guide)
        {
            while ((!isFindAll(guide._highLight, guide._btn, guide._unenble)))
            {
                D.c("寻找中...");
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
            hightAndAddEvent(new UnityAction(conver),true);
            repeat(guide);
            _guideView.setDialogueInfo(guide._presonPos, guide._presonSca, guide._presonRotation, guide._dialoguePos, guide._dialogueSca, guide._textPos, guide._info);
            _guideView.showMask(true);
            _guideView.showText(guide._isHasText);
            D.c(guide._isHasText);
        }
       
        /// <summary>
        /// _isRepeat lines up by index with _highLight: for example, with highlights A and B and
        /// _isRepeat values 0 and 1, only B is copied.
        /// </summary>
        public void repeat(GuideData guide)
        {
            for (int j = 0; j < guide._isRepeat.Count; j++)
            {
                if (guide._isRepeat[j] > 0)
                {
                    GameObject cache = GameObject.Find(guide._highLight[j]);
                    addReatObj(cache);
                }
            }
        }

        /// <summary>
        /// The copy is placed under the same parent at the same anchored position with a scale of
        /// 1. Every Image and RawImage in it stops catching raycasts, so clicks go to the real
        /// object and not to the copy.
        /// </summary>
        public void addReatObj(GameObject o)
        {
            if (_repeatObj == null)
            {
                _repeatObj = new List<GameObject>();
            }
            GameObject cache = (GameObject)GameObject.Instantiate(o);
            RectTransform trans = cache.GetComponent<RectTransform>();
            RectTransform source = o.GetComponent<RectTransform>();
            trans.parent = o.transform.parent;
            trans.anchoredPosition3D = source.anchoredPosition3D;
            trans.localScale = new Vector3(1f, 1f, 1f);
            Image[] images = cache.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].raycastTarget = false;
            }
            RawImage[] raws = cache.GetComponentsInChildren<RawImage>();
            for (int i = 0; i < raws.Length; i++)
            {
                raws[i].raycastTarget = false;
            }
            _repeatObj.Add(cache);
        }

        /// <summary>
        /// This removes every copy from the list and destroys it.
        /// </summary>
        public void destroyRepeat()
        {
            for (int i = _repeatObj.Count - 1; i >= 0; i--)
            {
                GameObject o = _repeatObj[i];
                _repeatObj.Remove(o);
                GameObject.Destroy(o);
            }
            _repeatObj.Clear();
        }

        private void conver()
        {
            destroyRepeat();
            callOffHightAndAddEvent(new UnityAction(conver));
            _guideView.closeAll();
            next();
        }

        private void skip()
        {
        }

        /// <summary>
        /// Fills _curHigh and then _btnObj, skipping empty names. If a highlight is missing, or a
        /// button object is missing or has no Button, it returns false with that list cleared so
        /// the caller can retry; for example, if A is found but button B is not, both lists end up
        /// empty. Only after that does it save each child Image's raycastTarget in _isUnble,
        /// keeping the same index as _unenble, and switch it off.
        /// </summary>
        public bool isFindAll(List<string> hight, List<string> btn,List<string> enunble)
        {
            bool find = true;
            _curHigh.Clear();
            for (int i = 0; i < hight.Count; i++)
            {
                if (!string.IsNullOrEmpty(hight[i]))
                {
                    GameObject cache = GameObject.Find(hight[i]);
                    if (cache != null)
                    {
                        _curHigh.Add(cache);
                    }
                    else
                    {
                        find = false;
                        break;
                    }
                }
            }
            if (!find)
            {
                _curHigh.Clear();
                return find;
            }
            _btnObj.Clear();
            for (int i = 0; i < btn.Count; i++)
            {
                if (!string.IsNullOrEmpty(btn[i]))
                {
                    GameObject btnGo = GameObject.Find(btn[i]);
                    Button cache = btnGo != null ? btnGo.GetComponent<Button>() : null;
                    if (cache != null)
                    {
                        _btnObj.Add(cache);
                    }
                    else
                    {
                        find = false;
                        break;
                    }
                }
            }
            if (!find)
            {
                _btnObj.Clear();
                return find;
            }
            _isUnble.Clear();
            for (int i = 0; i < enunble.Count; i++)
            {
                if (!string.IsNullOrEmpty(enunble[i]))
                {
                    GameObject unGo = GameObject.Find(enunble[i]);
                    if (unGo == null)
                    {
                        find = false;
                        break;
                    }
                    Image[] imgs = unGo.GetComponentsInChildren<Image>();
                    for (int j = 0; j < imgs.Length; j++)
                    {
                        _isUnble.Add(imgs[j].raycastTarget);
                        _unenble.Add(imgs[j]);
                        imgs[j].raycastTarget = false;
                    }
                }
            }
            if (!find)
            {
                for (int i = 0; i < _unenble.Count && i < _isUnble.Count; i++)
                {
                    _unenble[i].raycastTarget = _isUnble[i];
                }
                _unenble.Clear();
                _isUnble.Clear();
                return find;
            }
            return find;
        }

        /// <summary>
        /// Each highlight gets a Canvas with override sorting at order 5 so it draws above the
        /// rest, plus a GraphicRaycaster so it still takes clicks under its own canvas. When add is
        /// true the handler is also bound to the view.
        /// </summary>
        public void hightAndAddEvent(UnityAction call,bool add)
        {
            //返回按钮的事件绑定，用匿名函数绑定操作异常，解绑无法生效，只能用成员函数进行事件绑定
            for (int i = 0; i < _curHigh.Count; i++)
            {
                Canvas cache = _curHigh[i].GetComponent<Canvas>();
                if (cache == null)
                {
                    cache = _curHigh[i].AddComponent<Canvas>();
                    _addedComp.Add(cache);
                }
                cache.sortingOrder = 5;
                cache.overrideSorting = true;
                if (_curHigh[i].GetComponent<GraphicRaycaster>() == null)
                {
                    _addedComp.Add(_curHigh[i].AddComponent<GraphicRaycaster>());
                }
                CoroutineTool.startCoroutine(setTrue(cache));
            }
            for (int i = 0; i < _btnObj.Count; i++)
            {
                _btnObj[i].onClick.AddListener(call);
            }
            if (add)
            {
                _guideView.bindEvent(call);
            }
        }

        /// <summary>
        /// Keeps reapplying override sorting and order 5 once per frame until both values hold, and
        /// returns at once if they are already set.
        /// </summary>
        public IEnumerator setTrue(Canvas canvas)
        {
            while (!canvas.overrideSorting)
            {
                canvas.overrideSorting = true;
                yield return new WaitForEndOfFrame();
            }
            while (canvas.sortingOrder != 5)
            {
                canvas.sortingOrder = 5;
                yield return new WaitForEndOfFrame();
            }
        }

        public void hightAndAddEventForSoft(UnityAction call, bool add)
        {
            hightAndAddEvent(call, add);
            _guideView.bindTopEvent(call);
        }

        /// <summary>
        /// 引导完成
        /// </summary>
        public void callOffHightAndAddEvent(UnityAction call)
        {
            // The GraphicRaycaster is removed before the Canvas because Unity's GraphicRaycaster
            // requires a Canvas. Only the components added when highlighting are removed, newest
            // first.
            for (int i = _addedComp.Count - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(_addedComp[i]);
            }
            _addedComp.Clear();
            for (int i = 0; i < _btnObj.Count; i++)
            {
                // Removing a listener works here because a new UnityAction for the same member
                // method compares equal to the one that was added.
                _btnObj[i].onClick.RemoveListener(call);
            }
            if (_unenble != null)
            {
                for (int i = 0; i < _unenble.Count; i++)
                {
                    // This restores each Image's saved raycastTarget by matching index before both
                    // lists are cleared.
                    _unenble[i].raycastTarget = _isUnble[i];
                }
            }
            _guideView.unBindEvent(call);
            _unenble.Clear();
            _isUnble.Clear();
            _curHigh.Clear();
            _btnObj.Clear();
        }

        private IEnumerator destoryCommont(GameObject curHigh)
        {
            yield return new WaitForEndOfFrame();
            if(curHigh != null)
            {
                if (curHigh.GetComponent<GraphicRaycaster>() == null)
                {
                    GameObject.DestroyObject(curHigh.GetComponent<Canvas>());
                }
            }
            
        }

       
    }

}
