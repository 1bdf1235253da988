/*
 * Shows the settlement popup at the end of a ladder race. When the ITEM_SETTLE event arrives, it
 * works out the player's rank, rewards and ladder score change, then fills the six ranking rows
 * and the before and after cups. It also saves a race record, may grant a car once a score
 * threshold is reached, and animates the star changes. All results pass through one SettleEndInfo
 * filled by calculateInfo, which setInfo, saveRecord and calculateAnimation then read, so
 * calculateInfo must run first. Once dealEnd sets _isFinish, onUpdate steps the star animation
 * every half second and counts up the timer that gates the exit button.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopItemSettle : PopUpBaseView
    {

        /// <summary>
        /// One entry per ranking row, filled by initTranform for RankItem1 to RankItem6. setInfo
        /// indexes it by race position, so a race result may hold at most six entries.
        /// </summary>
        private List<ItemSettleRankInfo> _rankInfo = new List<ItemSettleRankInfo>();

        private RawImage _image;
        private Text _glod;
        private Text _refit;
        private Text _integral;
        private Transform _vector;
        private Transform _defeat;

        /// <summary>
        /// Counts seconds since the result was shown. onUpdate stops adding once it passes
        /// _timerCD, and the exit button only acts after that, so a tap in the first second is
        /// ignored.
        /// </summary>
        private float _timer;
        private const float _timerCD = 1f;

        // 天梯记录
        private LadderRecord _record = new LadderRecord();

        public Image _startLevel;
        public Image _endLevel;
        /// <summary>
        /// Small grades between the old and new ladder score, from getData in calculateAnimation;
        /// updateAni walks it one entry per step.
        /// </summary>
        private List<SmallGradeData> data = new List<SmallGradeData>();
        private SceneLoader _sceneLoader;

        /// <summary>
        /// Shared result of calculateInfo; its name and endTime lists are only appended to in this
        /// class, never cleared.
        /// </summary>
        private SettleEndInfo _settleEndInfo = new SettleEndInfo();

        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/RaceScene/ItemSttle/ItemSettle");
            // initTranform runs after bindTarget because it looks up children of _viewObj.
            initTranform();
        }

        public void initTranform()
        {
            _image = _viewObj.Find("BGs/BG").GetComponent<RawImage>();
            _glod = _viewObj.Find("Glod/Num").GetComponent<Text>();
            _refit = _viewObj.Find("Refit/Num").GetComponent<Text>();
            _integral = _viewObj.Find("intergral").GetComponent<Text>();

            _vector = _viewObj.Find("Top/Victory");
            _defeat = _viewObj.Find("Top/Defeat");
            _startLevel = _viewObj.Find("Start/Cup").GetComponent<Image>();
            _endLevel = _viewObj.Find("End/Cup").GetComponent<Image>();

            // Rows are found by path Rank/RankItem1 to RankItem6, so list index i-1 matches race
            // position i, which setInfo relies on.
            for (int i = 1; i <= 6; i++)
            {
                ItemSettleRankInfo info = new ItemSettleRankInfo();
                info._isPlayer = _viewObj.Find($"Rank/RankItem{i}/Player");
                info._name = _viewObj.Find($"Rank/RankItem{i}/Name").GetComponent<Text>();
                info._rank = _viewObj.Find($"Rank/RankItem{i}/Rank").GetComponent<Text>();
                info._time = _viewObj.Find($"Rank/RankItem{i}/Time").GetComponent<Text>();
                _rankInfo.Add(info);
            }
        }

        /// <summary>
        /// 达到指定积分根据配置获得车辆
        /// </summary>
        private void sendCar()
        {
            // The config entry is parsed as comma-separated integers: args[0] is the ladder score
            // threshold and args[1] the car id, so "500,12" would mean reaching 500 grants car 12.
            int[] args = Array.ConvertAll(Singleton<DaoManager>.Instance._commonDao._commonDic[38].Split(new char[] { ',' }), s => int.Parse(s));

            // The score read here is the ladder entity's value after calculateInfo has already
            // run, since dealEnd calls sendCar later.
            if (Singleton<EntityManager>.Instance._ladderEntity._integral < args[0])
            {
                return;
            }

            // 查看是否拥有
            if (Singleton<BusinessManager>.Instance._mountBiz.isOwnOneCar((short)args[1]))
            {
                return;
            }

            {
                // 获取界面
                Dictionary<UserConstant.PropType, int> dic = new Dictionary<UserConstant.PropType, int>();
                // The reward popup gets a one-item map from the car's prop type to a count of 1
                // with isMod false; the car itself is granted afterwards by gainCar.
                dic.Add(Singleton<BusinessManager>.Instance._payBiz.getPropTypeByCarId((short)args[1]), 1);
                Bundle bundle = new Bundle();
                bundle.PutObject(dic);
                bundle.PutBoolean("isMod", false);
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
            }

            Singleton<BusinessManager>.Instance._mountBiz.gainCar((short)args[1]);
        }

        public override void finish()
        {
            base.finish();
            // The exit button loads the main scene only once _timer has passed _timerCD; earlier
            // taps do nothing and are not queued.
            Button btns = _viewObj.Find("Btn").GetComponent<Button>();
            UIHelper.addListener(btns, () =>
            {
                if (_timer > _timerCD)
                {
                    SceneManager.GetInstance().LoadScene(SceneType.MAINSCENE, false);
                }
            });
        }

        private bool _isFinish;
        public override void onUpdate()
        {
            base.onUpdate();
            // Nothing runs until dealEnd has filled the popup, so the timer and the star animation
            // both start when the result is shown.
            if (_isFinish)
            {
                if (_timer <= _timerCD)
                {
                    _timer += Time.deltaTime;
                }

                updateAni();
            }
        }

        public override void onReceive(ViewEvent e)
        {
            base.onReceive(e);
            switch (e._eventType)
            {
                case ViewConstant.ViewState.ITEM_SETTLE:
                    {
                        // The bundle's default object is the ItemEndData. dealEnd runs before the
                        // SceneLoader is taken from the bundle, so code inside dealEnd sees the
                        // _sceneLoader from any earlier event, or null.
                        ItemEndData itemEndData = (ItemEndData)e._bundleData.GetObject();
                        dealEnd(itemEndData);

                        _sceneLoader = e._bundleData.GetObject("SceneLoader") as SceneLoader;
                    }
                    break;
            }
        }

        public void dealEnd(ItemEndData ItemEndData)
        {
            // Order matters: calculateInfo fills the _settleEndInfo that setInfo, saveRecord and
            // calculateAnimation read, and it records the old score before getIngeral calls
            // updateScore. _isFinish is set last so that onUpdate never animates half-filled data.
            calculateInfo(ItemEndData);
            setInfo(ItemEndData);
            saveRecord(ItemEndData);
            sendCar();
            calculateAnimation();
            Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.rankSettle();

            Singleton<EntityManager>.Instance._ladderEntity._curData = null;

            Singleton<EntityManager>.Instance._ladderEntity.save();

            _isFinish = true;
        }

        private int _index;
        private void calculateAnimation()
        {
            // getData returns the small grades between the old and current score. A gain starts
            // the walk at the first entry, anything else at the last so the animation runs
            // downward. With an empty list a loss sets _index to -1, and updateAni returns early
            // in either case.
            data = Singleton<BusinessManager>.Instance._ladderBiz.getData(_settleEndInfo.beforIntergal, Singleton<EntityManager>.Instance._ladderEntity._integral);
            if (_settleEndInfo.addIntergal > 0)
            {
                _index = 0;
            }
            else
            {
                _index = data.Count - 1;
            }
        }

        private float _aniTimer;
        private const float _aniCD = 0.5f;
        public void updateAni()
        {
            // Steps fire about every _aniCD seconds, the first half a second after _isFinish is
            // set. For example, three grades on a gain play indices 0, 1 and 2 at roughly 0.5, 1.0
            // and 1.5 seconds; after that _index equals Count and no further step runs.
            if (_aniTimer < _aniCD)
            {
                _aniTimer += Time.deltaTime;
                return;
            }

            if (data.Count == 0)
            {
                return;
            }

            _aniTimer = 0;

            if (_settleEndInfo.addIntergal > 0)
            {
                if (_index < data.Count)
                {
                    playAni(data[_index], true, true);
                    _index++;
                }
            }
            else
            {
                // Going down, entries from the last one to index 1 play the out animation. Index 0
                // is shown without animation and _index drops to -1, which stops further steps.
                if (_index > 0)
                {
                    playAni(data[_index], false, true);
                    _index--;
                }
                else if (_index == 0)
                {
                    playAni(data[_index], false, false);
                    _index--;
                }
            }
        }

        /// <summary>
        /// Shows the star slot for the grade's star number and animates it. isUp picks the fill or
        /// the out clip, and isHasAni false leaves the slot at its idle pose. The end cup sprite is
        /// taken from the level at smallGradeData._min + 1, so the cup follows each step; a grade
        /// with _min 300 uses the level of score 301.
        /// </summary>
        public void playAni(SmallGradeData smallGradeData, bool isUp, bool isHasAni)
        {
            int point = Singleton<BusinessManager>.Instance._ladderBiz.getNum(smallGradeData);

            if (isUp)
            {
                // On the way up, a point of 0 or 1 hides slots 0 to 3 and resets them to idle, so
                // the slot for this point is the only one turned on below.
                if (point == 0 || point == 1)
                {
                    for (int i = 0; i <= 3; i++)
                    {
                        Transform star = _viewObj.Find($"End/{i}/{i}");
                        if (star != null)
                        {
                            star.gameObject.SetActive(false);
                        }

                        star.GetComponent<Animator>().Play("Am_ItemSettle_Star_idle", 0, 0);
                    }
                }
            }
            else
            {
                // On the way down, point 3 hides slot 0 and shows slots 1 to 3 frozen at idle with
                // their animators off, so the out clip then plays on slot 3 alone.
                if (point == 3)
                {
                    Transform zeroStar = _viewObj.Find($"End/{0}/{0}");
                    if (zeroStar != null)
                    {
                        zeroStar.gameObject.SetActive(false);
                    }

                    for (int i = 1; i <= 3; i++)
                    {
                        Transform star = _viewObj.Find($"End/{i}/{i}");
                        if (star != null)
                        {
                            star.gameObject.SetActive(true);
                        }

                        star.GetComponent<Animator>().Play("Am_ItemSettle_Star_idle", 0, 0);
                        star.GetComponent<Animator>().enabled = false;
                    }
                }
            }

            // The slot path is End/{point}/{point}; its animator is re-enabled here because the
            // downward branch above may have switched it off.
            Transform obj = _viewObj.Find($"End/{point}/{point}");
            Animator ani = obj.GetComponent<Animator>();
            ani.enabled = true;
            ani.Play("Am_ItemSettle_Star_idle", 0, 0);

            if (obj != null)
            {
                obj.gameObject.SetActive(true);
            }

            if (isUp)
            {
                if (isHasAni)
                {
                    ani.Play("Am_ItemSettle_Star", 0, 0);
                }
            }
            else
            {
                if (isHasAni)
                {
                    ani.Play("Am_ItemSettle_Star_out", 0, 0);
                }
            }

            _endLevel.sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/MainScene/Ladder/" + Singleton<BusinessManager>.Instance._ladderBiz.getLevelData(smallGradeData._min + 1)._tex);
        }

        private void calculateInfo(ItemEndData data)
        {
            for (int i = 0; i < data._rank.Count; i++)
            {
                // 获取结尾数据
                _settleEndInfo.name.Add(data._rank[i]._name);
                // A time of zero or less is shown as a dash placeholder. For the player, the same
                // _time > 0 test is the flag passed to getGold and getRefit below.
                _settleEndInfo.endTime.Add(data._rank[i]._time > 0 ? DateTimeUtil.getSecondToFormatTime(data._rank[i]._time, new StringBuilder()) : "—— —— ——");
                // The player's entry is matched by device id; playerRank is its 1-based position
                // in _rank, so the third entry gives rank 3.
                if (data._rank[i]._id == Singleton<EntityManager>.Instance._userEntity._deviceId)
                {
                    _settleEndInfo.player = data._rank[i];
                    _settleEndInfo.playerRank = i + 1;
                }
            }

            // Recorded before getIngeral calls updateScore at the end of this method; setInfo and
            // calculateAnimation compare it with the score read afterwards.
            _settleEndInfo.beforIntergal = Singleton<EntityManager>.Instance._ladderEntity._integral;

            // 获取金币和改造点
            _settleEndInfo.gold = Singleton<BusinessManager>.Instance._ladderBiz.getGold(_settleEndInfo.playerRank, _settleEndInfo.player._time > 0, (int)_settleEndInfo.player._integral);
            _settleEndInfo.refit = Singleton<BusinessManager>.Instance._ladderBiz.getRefit(_settleEndInfo.playerRank, _settleEndInfo.player._time > 0, (int)_settleEndInfo.player._integral);

            // getIngeral is called once per settlement here, because each call also hands its
            // total to updateScore.
            _settleEndInfo.addIntergal = getIngeral(data, _settleEndInfo.player, _settleEndInfo.playerRank, data._isBreak);
        }

        public void openBlur()
        {
            _viewObj.gameObject.SetActive(true);
        }

        private void setInfo(ItemEndData data)
        {
            for (int i = 0; i < data._rank.Count; i++)
            {
                // Rows beyond the result count keep the prefab's text. The player's row gets the
                // marker and black text.
                _rankInfo[i]._name.text = _settleEndInfo.name[i];
                _rankInfo[i]._time.text = _settleEndInfo.endTime[i];

                if (data._rank[i]._id == Singleton<EntityManager>.Instance._userEntity._deviceId)
                {
                    _rankInfo[i]._isPlayer.gameObject.SetActive(true);
                    _rankInfo[i]._name.color = new Color(0, 0, 0, 1);
                    _rankInfo[i]._time.color = new Color(0, 0, 0, 1);
                    if (_rankInfo[i]._rank != null)
                    {
                        _rankInfo[i]._rank.color = new Color(0, 0, 0, 1);
                    }
                }
            }

            // gold[0] is shown as the amount and gold[1] as a signed change: {120, 5} gives
            // x120(+5), {120, -5} gives x120(-5) and {120, 0} gives x120(0).
            _glod.text = $"x{_settleEndInfo.gold[0]}({(_settleEndInfo.gold[1] <= 0 ? _settleEndInfo.gold[1].ToString() : "+" + _settleEndInfo.gold[1])})";
            _refit.text = "x" + _settleEndInfo.refit.ToString();

            // Negative changes already carry a minus sign and everything else gets a plus, so 0
            // shows as +0 while still counting as a defeat below.
            string intergal = _settleEndInfo.addIntergal < 0 ? string.Empty + _settleEndInfo.addIntergal : "+" + _settleEndInfo.addIntergal;
            _integral.text = $"积分<color=#ffaa00ff>{Singleton<EntityManager>.Instance._ladderEntity._integral}（{intergal}）</color>";

            if (_settleEndInfo.addIntergal > 0)
            {
                _vector.gameObject.SetActive(true);
            }
            else
            {
                _defeat.gameObject.SetActive(true);
            }

            openBlur();

            // 获取星星 计算数据
            int starCount = Singleton<BusinessManager>.Instance._ladderBiz.getStar(_settleEndInfo.beforIntergal);
            _startLevel.sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/MainScene/Ladder/" + Singleton<BusinessManager>.Instance._ladderBiz.getLevelData(_settleEndInfo.beforIntergal)._tex);
            Transform star = null;
            // A star count of 0 shows slot 0; otherwise slots 1 to starCount are shown, so 2 stars
            // turn on Start/1/1 and Start/2/2.
            if (starCount == 0)
            {
                star = _viewObj.Find($"Start/{starCount}/{starCount}");
                if (star != null)
                {
                    star.gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 1; i <= starCount; i++)
                {
                    star = _viewObj.Find($"Start/{i}/{i}");
                    if (star != null)
                    {
                        star.gameObject.SetActive(true);
                    }
                }
            }

            // The end side uses the current ladder score and the same slot rules under End, and
            // updateAni later changes these same slots.
            int endStar = Singleton<BusinessManager>.Instance._ladderBiz.getStar(Singleton<EntityManager>.Instance._ladderEntity._integral);
            _endLevel.sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/MainScene/Ladder/" + Singleton<BusinessManager>.Instance._ladderBiz.getLevelData(Singleton<EntityManager>.Instance._ladderEntity._integral)._tex);
            star = null;
            if (endStar == 0)
            {
                star = _viewObj.Find($"End/{endStar}/{endStar}");
                if (star != null)
                {
                    star.gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 1; i <= endStar; i++)
                {
                    star = _viewObj.Find($"End/{i}/{i}");
                    if (star != null)
                    {
                        star.gameObject.SetActive(true);
                    }
                }
            }

            if (star != null)
            {
                star.gameObject.SetActive(true);
            }


            // The up or down arrow appears only when the cup sprite or the star count changed. Its
            // direction comes from comparing the current score with the score before the race.
            if (_endLevel.sprite != _startLevel.sprite || starCount != endStar)
            {
                Transform tmp = null;
                if (Singleton<EntityManager>.Instance._ladderEntity._integral > _settleEndInfo.beforIntergal)
                {
                    tmp = _viewObj.Find("Up");
                }
                else
                {
                    tmp = _viewObj.Find("Down");
                }

                if (tmp != null)
                {
                    tmp.gameObject.SetActive(true);
                }
            }


            // Background music stops before the jingle; a zero change plays the fail sound,
            // matching the defeat banner.
            AudioManager.Instance.stopBG();
            if (_settleEndInfo.addIntergal > 0)
            {
                AudioManager.Instance.play(AudioManager.SOUND_WIN_SETTLE);
            }
            else
            {
                AudioManager.Instance.play(AudioManager.SOUND_FAIL_SETTLE);
            }
        }

        private void saveRecord(ItemEndData data)
        {
            // 记录
            Singleton<BusinessManager>.Instance._ladderBiz.getRaceInfo(ref _record, data._stageId);
            _record._rank = _settleEndInfo.playerRank;
            _record._getGrade = _settleEndInfo.addIntergal;
            _record._carId = _settleEndInfo.player._carId;
            _record._time = _settleEndInfo.player._time;
            _record._date = DateTimeUtil.getTodayByString();
            Singleton<BusinessManager>.Instance._ladderBiz.addRecord(_record);

            Singleton<BusinessManager>.Instance._ladderBiz.addFast(data._stageId, _record._time);
        }

        /// <summary>
        /// Sums getScore over every other racer, skipping the player's entry by reference and
        /// passing both positions and the opponent's score. With isBreak, the player's flag is
        /// forced false and the opponent's true whatever the times; otherwise each flag is _time
        /// &gt; 0. The total goes through protect and is handed to updateScore before being
        /// returned.
        /// </summary>
        public int getIngeral(ItemEndData data, PlayRankInfo playRankInfo, int playerRank, bool isBreak)
        {
            int value = 0;
            for (int i = 0; i < data._rank.Count; i++)
            {
                if (data._rank[i] != playRankInfo)
                {
                    if (isBreak)
                    {
                        value += Singleton<BusinessManager>.Instance._ladderBiz.getScore(Singleton<EntityManager>.Instance._ladderEntity._integral, playerRank, data._rank[i]._integral, i + 1, false, true);
                    }
                    else
                    {
                        value += Singleton<BusinessManager>.Instance._ladderBiz.getScore(Singleton<EntityManager>.Instance._ladderEntity._integral, playerRank, data._rank[i]._integral, i + 1, playRankInfo._time > 0, data._rank[i]._time > 0);
                    }
                }
            }

            //保护分数
            value = Singleton<BusinessManager>.Instance._ladderBiz.protect(value);
            Singleton<BusinessManager>.Instance._ladderBiz.updateScore(value);

            return value;
        }

        private void openGroundGlass(Texture texture)
        {
            // Shows a captured texture behind the popup and stops the scene loader's rendering; it
            // uses the _sceneLoader that onReceive stores after dealEnd.
            _image.texture = texture;
            _image.enabled = true;
            _viewObj.gameObject.SetActive(true);
            _sceneLoader.stopRender();
        }

        public override void close()
        {
            _viewObj.gameObject.SetActive(false);
            if (_image != null && _image.texture != null)
            {
                // The background texture is returned to Unity's temporary render texture pool when
                // the popup closes.
                RenderTexture.ReleaseTemporary(_image.texture as RenderTexture);
            }
            base.close();
        }
    }
}
