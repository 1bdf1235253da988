/*
 * Shows the base race HUD's live figures: remaining time, lap count, the player's rank highlight
 * and the ranking rows with names and head icons, plus each racer's special item icon in item
 * races. init must run first, to store the view and fill the item icon table. update then reads
 * the view's fields each frame and writes only to its UI elements. Buff data arrives separately
 * through getEspecialItemData, which keeps entries by racer name for setRankInfo to look up by
 * nickname. Head and item sprites come from one atlas and are cached on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

namespace Race
{
    public class FirRacingViewBaseShow : IFirRacingItem
    {
        // @Override
        public void init(FirRacingViewBase _view)
        {
            this._view = _view;
            initItemSprites();
            UID = 0;
        }

        // @Override
        public void update(float dt)
        {
            //剩余时间
            if (_view._type != StageConstant.CompetitionType.ITEM && _view._type != StageConstant.CompetitionType.LICENSE) 
            {
                // This counts frames, not dt. The counter is reset to 4 and decremented every
                // frame, so the text is rewritten on frames 1, 5, 9 and so on. The counter only
                // moves for race types that show the clock.
                if (_timeRefreshCounter <= 0 && _view != null && _view._gametimeNum != null)
                {
                    _view._gametimeNum.text = DateTimeUtil.getSecondToFormatTime(_view._time, str);
                    _timeRefreshCounter = 4;
                }
                _timeRefreshCounter--;
            }
            //圈数
            if (_view._type != StageConstant.CompetitionType.KNOCKOUT && _view._type != StageConstant.CompetitionType.LICENSE)
            {
                gameCircle();
            }
            //排名
            setRankInfo();
            
        }
        
        /*圈数*/
        private void gameCircle()
        {
            // _lastCircleNum starts at -1, so the first call always writes. After that the text is
            // rebuilt only when the lap number changes; for example, lap 2 of 3 gives "2/3"
            // followed by the lap suffix.
            if (_lastCircleNum != _view._circleNum)
            {
			    // Clears the StringBuilder that update also passes to the clock formatting, before
			    // building the lap text.
			    str.Remove(0, str.Length);
                if (_view._circleInfo != null)
                {
                    _view._circleInfo.text = str.Append(_view._circleNum).Append("/").Append(_view._totalCircleNum).Append("圈").ToString();
                }
			    
			    _lastCircleNum = _view._circleNum;
            }
        }

        //排名
        private void setRankInfo()
        {
            // Once the view is marked destroyed, nothing in the ranking UI is touched.
            if (_view._isDestroy)
            {
                return;
            }
            if (_view._rankInfoBgList.Count > 0)
            {
                // _rank is 1-based and indexes _rankInfoBgList at rank - 1. A rank of 0 or below
                // shows no background, and a rank larger than the list would index past it.
                _curRankOfPlayerBg = _view._rank;

                // When the rank changes, for example from 3 to 2, background 1 is shown,
                // background 2 is hidden and 2 is stored as the last rank. With an unchanged rank
                // the current background is only kept active.
                if (_curRankOfPlayerBg == _lastRankOfPlayerBg)
                {
                    if (_curRankOfPlayerBg > 0 && _view._rankInfoBgList[_curRankOfPlayerBg - 1] != null)
                    {
                        _view._rankInfoBgList[_curRankOfPlayerBg - 1].gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (_curRankOfPlayerBg > 0)
                    {
                        _view._rankInfoBgList[_curRankOfPlayerBg - 1].gameObject.SetActive(true);
                    }
                    if (_lastRankOfPlayerBg > 0)
                    {
                        _view._rankInfoBgList[_lastRankOfPlayerBg - 1].gameObject.SetActive(false);
                    }
                    _lastRankOfPlayerBg = _curRankOfPlayerBg;
                }
            }

            // Rows with a car get their parent shown and their contents refreshed every frame.
            // Rows beyond the number of cars keep their old text and are tinted red.
            for (int i = 0; i < _view._rankInfoList.Count; i++)
            {
                
                if (i < _view._carInfoList.Count)
                {
                    if (!_view._rankInfoList[i].transform.parent.gameObject.activeSelf)
                    {
                        _view._rankInfoList[i].transform.parent.gameObject.SetActive(true);
                    }

                    SpecialBuffData _specialBuffData;
                    // Special item icons are handled only in item competitions. The competition
                    // type is read from the business layer rather than the view, and nothing
                    // happens until at least one buff entry has arrived.
                    if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.ITEM && _specialBuffDataList.Count>=1)
                    {
                        // This call also sets _isGoOn. When it is false, no entry exists for this
                        // nickname and the returned value is null, so it must not be used.
                        _specialBuffData = getEspecialBuffdata(_view._carInfoList[i]._nickName);
                        //启用特殊道具
                        if (_isGoOn)
                        {
                           
                            // getSpriteItem needs itemId to be a key of _itemIconDict; its indexer
                            // throws KeyNotFoundException for any other id.
                            _view._rankInfoEspecialList[i].sprite = getSpriteItem(_specialBuffData.itemId);

                            if (_specialBuffData.isEnableBuff)
                            {
                               
                                // A racer seen for the first time gets the same row in both maps,
                                // so the equality check below simply shows the icon.
                                if (!_curRankOfEspecialItem.ContainsKey(_view._carInfoList[i]._nickName))
                                {
                                    _curRankOfEspecialItem.Add(_view._carInfoList[i]._nickName, i);
                                    _lastRankOfEspecialItem.Add(_view._carInfoList[i]._nickName, i);
                                }
                                else
                                {
                                    _curRankOfEspecialItem[_view._carInfoList[i]._nickName] = i;
                                }


                                if (_lastRankOfEspecialItem[_view._carInfoList[i]._nickName] == _curRankOfEspecialItem[_view._carInfoList[i]._nickName])
                                {
                                    _view._rankInfoEspecialList[i].gameObject.SetActive(true);
                                }
                                else
                                {
                                    // The racer moved rows, so the icon is shown on the new row
                                    // and the old row is hidden unless another buffed racer's
                                    // current row is that old row. Example: A moves from row 0 to
                                    // 1 and B from 1 to 0. At i=0, B's old row 1 holds A, whose
                                    // current row is still 0 from the last frame, so row 1 is
                                    // hidden. At i=1, A's old row 0 holds B with current row 0, so
                                    // it stays, and A's row 1 is shown again.
                                    _view._rankInfoEspecialList[i].gameObject.SetActive(true);
                                    int lastRow = _lastRankOfEspecialItem[_view._carInfoList[i]._nickName];
                                    int rowRank;
                                    // A last row at or beyond the current car count has no racer
                                    // in it now, so its icon is hidden directly.
                                    if (lastRow >= _view._carInfoList.Count || !_curRankOfEspecialItem.TryGetValue(_view._carInfoList[lastRow]._nickName, out rowRank) || rowRank != lastRow)
                                    {
                                        _view._rankInfoEspecialList[lastRow].gameObject.SetActive(false);
                                    }
                                    _lastRankOfEspecialItem[_view._carInfoList[i]._nickName] = _curRankOfEspecialItem[_view._carInfoList[i]._nickName];
                                }
                            }
                            else
                            {
                                // A disabled buff hides this row's icon; the racer's entries in
                                // both row maps are kept.
                                _view._rankInfoEspecialList[i].gameObject.SetActive(false);
                            }
                        }
                    }


                    // Falls back to the car UID as the text when the nickname is null or empty.
                    _view._rankInfoList[i].text = !string.IsNullOrEmpty(_view._carInfoList[i]._nickName) ? _view._carInfoList[i]._nickName :_view._carInfoList[i]._carUID + "";
                    // getHeadData returns null for an unknown head id, and _racePictureName is
                    // read without a check, so every car's _headId must exist in the user head
                    // list.
                    _view._rankInfoHeadList[i].sprite = getSprite(getHeadData(_view._carInfoList[i]._headId)._racePictureName);
                    
                    Color color;
                    if (UID == _view._carInfoList[i]._carUID)
                    {
                        color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);
                    }
                    else
                    {
                        color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);
                    }
                    if (_view._rankInfoList[i].color != color)
                    {
                        _view._rankInfoList[i].color = color;
                    }
                }
                else
                {
                    // The Vector4 converts implicitly to a Color when it is assigned.
                    _view._rankInfoList[i].color = new Vector4(0.85f, 0, 0.01f, 1);
                }
            }
        }

        //特殊道具
        public void getEspecialItemData(SpecialBuffData spd)
        {
            // The first call both stores spd and adds it to the list; the loop below then finds it
            // by name and does not add it again. Later calls copy isEnableBuff and itemId into the
            // entry with the same name. They add the spd object itself only when no entry has that
            // name, so the list keeps one entry per name.
            if (_secialBuffData == null)
            {
                _secialBuffData = spd;
                _specialBuffDataList.Add(_secialBuffData);
            }
            else
            {
                _secialBuffData = spd;
            }

            bool found = false;
            for (int i = 0; i < _specialBuffDataList.Count; i++)
            {
                if (_specialBuffDataList[i].name == _secialBuffData.name)
                {
                    if (_specialBuffDataList[i].isEnableBuff != _secialBuffData.isEnableBuff)  //判断如果值变了，就更新，没变不用更新
                    {
                        _specialBuffDataList[i].isEnableBuff = _secialBuffData.isEnableBuff;
                    }
                    _specialBuffDataList[i].itemId = _secialBuffData.itemId;
                    found = true;
                }
            }
            if (!found)
            {
                _specialBuffDataList.Add(_secialBuffData);
            }
            
        }

        //获取玩家的道具信息
        private List<SpecialBuffData> _specialBuffDataList = new List<SpecialBuffData>();
        /// <summary>
        /// Holds the buff passed most recently to getEspecialItemData; it is non-null after the
        /// first call.
        /// </summary>
        private SpecialBuffData _secialBuffData;

         public SpecialBuffData getEspecialBuffdata(string name)
        {
            // A linear search that returns the first entry with this name. Every call updates
            // _isGoOn as a side flag for the caller.
            SpecialBuffData _specialBuffData=null;
            for (int i = 0; i < _specialBuffDataList.Count;i++ )
            {
                if (_specialBuffDataList[i].name == name)
                {
                    _specialBuffData = _specialBuffDataList[i];
                    _isGoOn = true;
                    break;
                }
            }
            if (_specialBuffData == null)
            {
                _isGoOn = false;
            }
            return _specialBuffData;
        }

        
         /// <summary>
         /// Item sprites cached by item id after their first atlas load.
         /// </summary>
         private Dictionary<int, Sprite> _itemOfMap = new Dictionary<int, Sprite>();

         /// <summary>
         /// Maps a racer nickname to the row index of its special item icon. _last holds the row
         /// from the previous comparison and _cur the row found this frame.
         /// </summary>
         private Dictionary<string, int> _lastRankOfEspecialItem = new Dictionary<string, int>();
         private Dictionary<string, int> _curRankOfEspecialItem = new Dictionary<string, int>();

         private Dictionary<int, string> _itemIconDict = new Dictionary<int, string>();
         public Sprite getSpriteItem(int itemId)
         {

             // Loads from the atlas only on the first request for an id; later calls return the
             // cached sprite.
             if (!_itemOfMap.ContainsKey(itemId))
             {
                 _itemOfMap.Add(itemId, Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _itemIconDict[itemId]));
             }

             return _itemOfMap[itemId];
         }
         /// <summary>
         /// Maps item ids to icon file names in the race UI atlas. The last three keys are the
         /// SpecialItemType enum values.
         /// </summary>
         private void initItemSprites()
         {
             _itemIconDict.Add(2, "icon_danQi.png"); ;
             _itemIconDict.Add(3, "icon_paoDan.png");
             _itemIconDict.Add(4, "icon_huDun.png");
             _itemIconDict.Add(5, "icon_jinGu.png");
             _itemIconDict.Add(6, "icon_bihu.png");
             _itemIconDict.Add(7, "icon_diLei.png");
             _itemIconDict.Add(8, "icon_bingYu.png");
             _itemIconDict.Add(9, "icon_leiDa.png");
             _itemIconDict.Add(10, "icon_box.png");
             _itemIconDict.Add(11, "icon_jiaSuHuDun.png");
             _itemIconDict.Add((int)StageConstant.SpecialItemType.GHOST, "icon_ghost.png");
             _itemIconDict.Add((int)StageConstant.SpecialItemType.GAIN, "icon_gain.png");
             _itemIconDict.Add((int)StageConstant.SpecialItemType.FURY, "icon_fury.png");

         }

         //获取头像
         private List<HeadData> _headData = Singleton<DaoManager>.Instance._userDao._head;
         /// <summary>
         /// Linear search by id; returns null when no head has that id.
         /// </summary>
         public HeadData getHeadData(int id)
         {
             HeadData _headDate = null;
             for (int i = 0; i < _headData.Count;i++ )
             {
                 if (_headData[i]._id == id)
                 {
                     _headDate = _headData[i];
                     break;
                 }
             }
             return _headDate;
         }

         private Dictionary<string, Sprite> _map = new Dictionary<string, Sprite>();
         public Sprite getSprite(string name)
         {

             // Caches sprites per name, like getSpriteItem but keyed by picture name.
             if (!_map.ContainsKey(name))
             {
                 _map.Add(name, Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", name));
             }

             return _map[name];
         }

 
        // @Override
        public void destroyEvent()
        {
            
        }
        // @Override
        public void destroyObj()
        {
            
        }


        #region 参数
        private FirRacingViewBase _view;
        /// <summary>
        /// The player's car UID, compared with every car in setRankInfo; init sets it to 0.
        /// </summary>
        private int UID;

        /// <summary>
        /// -1 means no rank background has been shown yet.
        /// </summary>
        private int _lastRankOfPlayerBg = -1;
        private int _curRankOfPlayerBg = -1;

        private StringBuilder str = new StringBuilder();
        private int _lastCircleNum = -1;

        /// <summary>
        /// Starts at 0, so the clock text is written on the first update.
        /// </summary>
        private int _timeRefreshCounter;
        private bool _isGoOn;
        #endregion


    }
}
