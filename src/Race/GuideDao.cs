/*
 * Loads the tutorial tables in stages, assembles them into guide sequences for the guide entity,
 * and separately loads the feature-unlock conditions. loadGuide must be called with steps 1 to 9
 * in order. Step 1 fills the shared button table that steps 2 to 7 look up by ID. Steps 2 to 7
 * each build one GuideData table, step 8 links those tables into GuideInfo entries by type and ID,
 * and step 9 hands the result to the guide entity and clears the button table. Both loaders do
 * nothing when _userBiz.isUnFirstGame() returns true. Condition strings use ';' between conditions
 * and ',' between a condition's type and its integer parameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
	/// <summary>
	/// 道具引导表格
	/// </summary>
	public class BtnInfo
	{
        /// <summary>
        /// Kept per button ID in _btnMap; guide steps copy these strings and _isRepeat into each
        /// GuideData's lists.
        /// </summary>
        public string _btn;

        /// <summary>
        /// Read before _btn in each guide_button record even though it is declared after it.
        /// </summary>
        public string _hight;
        /// <summary>
        /// 不能点击的按钮
        /// </summary>
        public string _unenble;

        /// <summary>
        /// 点击后是否重新检查
        /// </summary>
        public int _isRepeat;
	}
    /// <summary>
    /// The private dictionaries hold staging data that only matters between the load step that
    /// fills one and step 8, which reads them all; _guide is the finished result.
    /// </summary>
    public class GuideDao
    {
        /// <summary>
        /// Created once with the object and never re-created, so running step 1 twice without step
        /// 9 in between throws on the first repeated button ID. Step 9 clears it.
        /// </summary>
        private Dictionary<int, BtnInfo> _btnMap = new Dictionary<int, BtnInfo>();

        /// <summary>
        /// 强引导表格
        /// </summary>
        private Dictionary<int, GuideData> _strongGuide;
        /// <summary>
        /// 条件触发表格
        /// </summary>
        private Dictionary<int, GuideData> _numberGuide;
        /// <summary>
        /// 功能引导表格
        /// </summary>
        private Dictionary<int, GuideData> _softGuide;
        /// <summary>
        /// 对话表格
        /// </summary>
        private Dictionary<int, GuideData> _dialogueGuide;
        /// <summary>
        /// 文本表格
        /// </summary>
        private Dictionary<int, GuideData> _tipGuide;
        /// <summary>
        /// 弹窗表格
        /// </summary>
        private Dictionary<int, GuideData> _popGuide;

        /// <summary>
        /// 引导
        /// </summary>
        public Dictionary<int, GuideInfo> _guide;

        /// <summary>
        /// 功能解锁
        /// </summary>
        public Dictionary<Function, FunctionData> _function;

        /// <summary>
        /// Runs one load stage per call, chosen by step; values outside 1 to 9 do nothing. Steps 2
        /// to 7 need step 1 done first, and step 8 needs steps 2 to 7. Otherwise lookups hit a null
        /// table or an absent key and throw.
        /// </summary>
        public void loadGuide(int step)
        {
            // When isUnFirstGame() is true, no table is read and no state changes, whatever the
            // step.
            if (Singleton<BusinessManager>.Instance._userBiz.isUnFirstGame())
            {
                return;
            }

            switch (step)
            {
                case 1:
                {
                    SReader _reader = SReader.Create("System/guide_button.xd");
                    for (int i = 0; i < _reader.RecordCount; i++)
                    {
                        BtnInfo info = new BtnInfo();
                        // The record ID comes first and is used only as the _btnMap key; the
                        // following reads match the file's column order.
                        int id = _reader.readInt();

                        info._hight = _reader.readString();
                        info._btn = _reader.readString();
                        info._unenble = _reader.readString();
                        info._isRepeat = _reader.readInt();
                        // Add throws on a duplicate button ID.
                        _btnMap.Add(id, info);
                    }
                    _reader.Close();
                    break;
                }
                case 2:
                {
                    // Strong guides. Each record carries a button-ID list, a pointer flag, an
                    // offset and scale, dialogue and character placement, and info text. The gray
                    // overlay is always on.
                    _strongGuide = new Dictionary<int, GuideData>();
                    SReader _reader = SReader.Create("System/guide_strong.xd");
                    for (int i = 0; i < _reader.RecordCount; i++)
                    {
                        GuideData data = new GuideData();
                        data._type = GuideType.STRONG;
                        data._id = _reader.readInt();
                        string btnId = _reader.readString();
                        // Only a stored 1 enables the pointer; any other value leaves it off.
                        data._isPoint = _reader.readInt() == 1;
                        data._offsetPos = _reader.readString();
                        data._scale = _reader.readFloat();
                        data._isHasGray = true;
                        data._isHasDialogue = _reader.readInt() == 1;
                        data._dialoguePos = XDParseUtil.parseVector2(_reader.readString());
                        data._dialogueSca = _reader.readFloat();
                        data._textPos = XDParseUtil.parseVector2(_reader.readString());
                        data._presonPos = XDParseUtil.parseVector2(_reader.readString());
                        data._presonSca = _reader.readFloat();
                        data._presonRotation = XDParseUtil.parseVector3(_reader.readString());
                        data._info = _reader.readString();

                        int[] btn;
                        // An empty ID field gives no buttons. Otherwise "3,7" parses to [3, 7],
                        // and int.Parse throws on a blank or non-numeric item, such as one left by
                        // a trailing comma.
                        if (btnId != string.Empty && btnId != string.Empty)
                        {
                            btn = Array.ConvertAll<string, int>(btnId.Split(','), tt => int.Parse(tt));
                        }
                        else
                        {
                            btn = new int[0];
                        }

                        data._btn = new List<string>();
                        data._highLight = new List<string>();
                        data._unenble = new List<string>();
                        data._isRepeat = new List<int>();
                        // _btn, _highLight and _isRepeat get one entry per button ID in order, so
                        // they stay index-aligned. _unenble only gets entries for buttons that
                        // have a value, so its indices need not match. Every ID must exist in
                        // _btnMap or KeyNotFoundException is thrown.
                        for (int j = 0; j < btn.Length; j++)
                        {
                            data._btn.Add(_btnMap[btn[j]]._btn);
                            data._highLight.Add(_btnMap[btn[j]]._hight);
                            data._isRepeat.Add(_btnMap[btn[j]]._isRepeat);
                            if (!string.IsNullOrEmpty(_btnMap[btn[j]]._unenble))
                            {
                                data._unenble.Add(_btnMap[btn[j]]._unenble);
                            }
                        }

                        // _offsetPos must be "x,y" with integer parts, so "10,-20" gives
                        // Vector2(10, -20). A missing part throws IndexOutOfRangeException, and a
                        // decimal such as "1.5" throws FormatException.
                        string[] offset = data._offsetPos.Split(',');
                        data._offset = new Vector2(Convert.ToInt32(offset[0]), Convert.ToInt32(offset[1]));
                        // Add throws on a duplicate guide ID within this table.
                        _strongGuide.Add(data._id, data);
                    }
                    _reader.Close();
                    break;
                }
                case 3:
                {
                    // Condition-triggered guides: a number, an animation name and its position,
                    // plus buttons used only for highlighting.
                    _numberGuide = new Dictionary<int, GuideData>();
                    SReader _reader = SReader.Create("System/guide_number.xd");
                    for (int i = 0; i < _reader.RecordCount; i++)
                    {
                        GuideData data = new GuideData();
                        data._type = GuideType.CONDITION;
                        data._id = _reader.readInt();
                        // An int column between the ID and _number is read and skipped.
                        _reader.readInt();
                        data._number = _reader.readInt();
                        data._ani = _reader.readString();
                        string _btnId = _reader.readString();
                        data._aniPos = XDParseUtil.parseVector2(_reader.readString());

                        int[] btn;
                        // Unlike the other guide tables, this check also treats a null field as
                        // empty.
                        if (!string.IsNullOrEmpty(_btnId))
                        {
                            btn = Array.ConvertAll<string, int>(_btnId.Split(','), tt => int.Parse(tt));
                        }
                        else
                        {
                            btn = new int[0];
                        }
                        data._btn = new List<string>();
                        data._highLight = new List<string>();
                        data._unenble = new List<string>();
                        data._isRepeat = new List<int>();
                        // Only _highLight and _isRepeat are filled; _btn and _unenble stay empty
                        // for this guide type.
                        for (int j = 0; j < btn.Length; j++)
                        {
                            data._highLight.Add(_btnMap[btn[j]]._hight);
                            data._isRepeat.Add(_btnMap[btn[j]]._isRepeat);
                        }
                        
                        _numberGuide.Add(data._id, data);
                    }
                    _reader.Close();
                    break;
                }
                case 4:
                {
                    // Soft guides use the same record layout and parsing as strong guides; only
                    // the GuideType differs.
                    _softGuide = new Dictionary<int, GuideData>();
                    SReader _reader = SReader.Create("System/guide_soft.xd");
                    for (int i = 0; i < _reader.RecordCount; i++)
                    {
                        GuideData data = new GuideData();
                        data._type = GuideType.SOFT;
                        data._id = _reader.readInt();
                        string btnId = _reader.readString();
                        data._isPoint = _reader.readInt() == 1;
                        data._offsetPos = _reader.readString();
                        data._scale = _reader.readFloat();
                        data._isHasGray = true;
                        data._isHasDialogue = _reader.readInt() == 1;
                        data._dialoguePos = XDParseUtil.parseVector2(_reader.readString());
                        data._dialogueSca = _reader.readFloat();
                        data._textPos = XDParseUtil.parseVector2(_reader.readString());
                        data._presonPos = XDParseUtil.parseVector2(_reader.readString());
                        data._presonSca = _reader.readFloat();
                        data._presonRotation = XDParseUtil.parseVector3(_reader.readString());
                        data._info = _reader.readString();

                        int[] btn;
                        if (btnId != string.Empty && btnId != string.Empty)
                        {
                            btn = Array.ConvertAll<string, int>(btnId.Split(','), tt => int.Parse(tt));
                        }
                        else
                        {
                            btn = new int[0];
                        }

                        data._btn = new List<string>();
                        data._highLight = new List<string>();
                        data._unenble = new List<string>();
                        data._isRepeat = new List<int>();
                        for (int j = 0; j < btn.Length; j++)
                        {
                            data._btn.Add(_btnMap[btn[j]]._btn);
                            data._highLight.Add(_btnMap[btn[j]]._hight);
                            data._isRepeat.Add(_btnMap[btn[j]]._isRepeat);
                            if (!string.IsNullOrEmpty(_btnMap[btn[j]]._unenble))
                            {
                                data._unenble.Add(_btnMap[btn[j]]._unenble);
                            }
                        }
                        
                        string[] offset = data._offsetPos.Split(',');
                        data._offset = new Vector2(Convert.ToInt32(offset[0]), Convert.ToInt32(offset[1]));
                        _softGuide.Add(data._id, data);
                    }
                    _reader.Close();
                    break;
                }
                case 5:
                {
                    // Dialogue records put the info text right after the ID and end with the
                    // button list, so their read order differs from strong and soft guides. No
                    // offset is parsed.
                    _dialogueGuide = new Dictionary<int, GuideData>();
                    SReader _reader = SReader.Create("System/guide_dialogue.xd");
                    for (int i = 0; i < _reader.RecordCount; i++)
                    {
                        GuideData data = new GuideData();
                        data._type = GuideType.DIALOGUE;
                        data._id = _reader.readInt();
                        data._info = _reader.readString();
                        data._isHasGray = true;
                        data._dialoguePos = XDParseUtil.parseVector2(_reader.readString());
                        data._dialogueSca = _reader.readFloat();
                        data._textPos = XDParseUtil.parseVector2(_reader.readString());
                        data._presonPos = XDParseUtil.parseVector2(_reader.readString());
                        data._presonSca = _reader.readFloat();
                        data._presonRotation = XDParseUtil.parseVector3(_reader.readString());
                        // Any non-zero value enables the text, unlike the == 1 tests used for the
                        // flags in other tables.
                        data._isHasText = _reader.readInt() != 0;
                        string _btnId = _reader.readString();

                        int[] btn;
                        if (_btnId != string.Empty && _btnId != string.Empty)
                        {
                            btn = Array.ConvertAll<string, int>(_btnId.Split(','), tt => int.Parse(tt));
                        }
                        else
                        {
                            btn = new int[0];
                        }
                        data._btn = new List<string>();
                        data._highLight = new List<string>();
                        data._unenble = new List<string>();
                        data._isRepeat = new List<int>();
                        for (int j = 0; j < btn.Length; j++)
                        {
                            data._btn.Add(_btnMap[btn[j]]._btn);
                            data._highLight.Add(_btnMap[btn[j]]._hight);
                            data._isRepeat.Add(_btnMap[btn[j]]._isRepeat);
                            if (!string.IsNullOrEmpty(_btnMap[btn[j]]._unenble))
                            {
                                data._unenble.Add(_btnMap[btn[j]]._unenble);
                            }
                        }

                        _dialogueGuide.Add(data._id, data);
                    }
                    _reader.Close();
                    break;
                }
                case 6:
                {
                    // Pop-up guides hold only an ID and the _viewID. No button lists are created,
                    // so those fields stay unset.
                    _popGuide = new Dictionary<int, GuideData>();
                    SReader _reader = SReader.Create("System/guide_popView.xd");
                    for (int i = 0; i < _reader.RecordCount; i++)
                    {
                        GuideData data = new GuideData();
                        data._type = GuideType.POP;
                        data._id = _reader.readInt();
                        data._viewID = _reader.readInt();
                        _popGuide.Add(data._id, data);
                    }
                    _reader.Close();
                    break;
                }
                case 7:
                {
                    // Tip guides read the gray-overlay flag from the file instead of forcing it
                    // on, and carry a second "x,y" offset for the info text.
                    _tipGuide = new Dictionary<int, GuideData>();
                    SReader _reader = SReader.Create("System/guide_tip.xd");
                    for (int i = 0; i < _reader.RecordCount; i++)
                    {
                        GuideData data = new GuideData();
                        data._type = GuideType.TIP;
                        data._id = _reader.readInt();
                        data._info = _reader.readString();
                        string _btnId = _reader.readString();
                        data._isHasGray = _reader.readInt() != 0;
                        data._infoOffsetPos = _reader.readString();
                        data._isPoint = _reader.readInt() == 1;

                        data._offsetPos = _reader.readString();
                        data._scale = _reader.readFloat();
                        
                        int[] btn;
                        if (_btnId != string.Empty && _btnId != string.Empty)
                        {
                            btn = Array.ConvertAll<string, int>(_btnId.Split(','), tt => int.Parse(tt));
                        }
                        else
                        {
                            btn = new int[0];
                        }

                        data._btn = new List<string>();
                        data._highLight = new List<string>();
                        data._unenble = new List<string>();
                        data._isRepeat = new List<int>();
                        for (int j = 0; j < btn.Length; j++)
                        {
                            data._btn.Add(_btnMap[btn[j]]._btn);
                            data._highLight.Add(_btnMap[btn[j]]._hight);
                            data._isRepeat.Add(_btnMap[btn[j]]._isRepeat);
                            if (!string.IsNullOrEmpty(_btnMap[btn[j]]._unenble))
                            {
                                data._unenble.Add(_btnMap[btn[j]]._unenble);
                            }
                        }

                        {
                            string[] offset = data._offsetPos.Split(',');
                            data._offset = new Vector2(Convert.ToInt32(offset[0]), Convert.ToInt32(offset[1]));
                        }

                        {
                            // _infoOffsetPos follows the same integer "x,y" rule as _offsetPos, so
                            // every tip record needs both.
                            string[] infoOffset = data._infoOffsetPos.Split(',');
                            data._infoOffset = new Vector2(Convert.ToInt32(infoOffset[0]), Convert.ToInt32(infoOffset[1]));
                        }

                        _tipGuide.Add(data._id, data);
                    }
                    _reader.Close();
                    break;
                }
                case 8:
                {
                    // Links the tables from steps 2 to 7 into ordered guide sequences keyed by
                    // _guideId.
                    _guide = new Dictionary<int, GuideInfo>();
                    SReader _reader = SReader.Create("System/guide_data.xd");
                    for (int i = 0; i < _reader.RecordCount; i++)
                    {
                        GuideInfo data = new GuideInfo();
                        data._condition = new List<UnlockConditions>();
                        data._guide = new List<GuideData>();
                        data._guideId = _reader.readInt();
                        // Each entry is "type,id", so "2,5;7,1" gives two steps, added to the
                        // sequence in that order.
                        string[] _guideId = _reader.readString().Split(';');
                        // Start conditions: "1,2,3;4" gives type 1 with params [2, 3] and type 4
                        // with none. An empty field still splits into one empty entry, which
                        // Convert.ToInt32 rejects with FormatException. So this column, the finish
                        // column and the reset column must each hold at least one condition.
                        string[] _condition = _reader.readString().Split(';');
                        data._type = _reader.ReadByte();
                        // A single finish condition in "type,params" form, which is why it is not
                        // split on ';'.
                        string _unlock = _reader.readString();
                        string[] _unlockReset = _reader.readString().Split(';');

                        for (int j = 0; j < _condition.Length; j ++)
                        {
                            UnlockConditions _c = new UnlockConditions();
                            string[] _con = _condition[j].Split(',');
                            _c._type = (ConditionType)Convert.ToInt32(_con[0]);

                            _c._param = new List<int>();
                            for (int k = 1; k < _con.Length; k++)
                            {
                                _c._param.Add(Convert.ToInt32(_con[k]));
                            }

                            data._condition.Add(_c);
                        }

                        {
                            string[] _con = _unlock.Split(',');
                            data._finish = new UnlockConditions();
                            data._finish._type = (ConditionType)Convert.ToInt32(_con[0]);

                            data._finish._param = new List<int>();
                            for (int i2 = 1; i2 < _con.Length; i2++)
                            {
                                data._finish._param.Add(Convert.ToInt32(_con[i2]));
                            }
                        }

                        data._reset = new List<UnlockConditions>();
                        for (int j = 0; j < _unlockReset.Length; j++)
                        {
                            UnlockConditions _c = new UnlockConditions();
                            string[] _con = _unlockReset[j].Split(',');
                            _c._type = (ConditionType)Convert.ToInt32(_con[0]);

                            _c._param = new List<int>();
                            for (int k = 1; k < _con.Length; k++)
                            {
                                _c._param.Add(Convert.ToInt32(_con[k]));
                            }

                            data._reset.Add(_c);
                        }

                        for (int j = 0; j < _guideId.Length; j++)
                        {
                            string[] _guIdData = _guideId[j].Split(',');
                            // The first number selects the GuideType and the second is the ID
                            // looked up in that type's table, which must contain it. NEXTSTAGE
                            // reads no ID and adds a GuideData carrying only its type.
                            // Unrecognised types are skipped.
                            switch ((GuideType)Convert.ToInt32(_guIdData[0]))
                            {
                                case GuideType.STRONG:
                                    data._guide.Add(_strongGuide[Convert.ToInt32(_guIdData[1])]);
                                    break;
                                case GuideType.SOFT:
                                    data._guide.Add(_softGuide[Convert.ToInt32(_guIdData[1])]);
                                    break;
                                case GuideType.TIP:
                                    data._guide.Add(_tipGuide[Convert.ToInt32(_guIdData[1])]);
                                    break;
                                case GuideType.DIALOGUE:
                                    data._guide.Add(_dialogueGuide[Convert.ToInt32(_guIdData[1])]);
                                    break;
                                case GuideType.POP:
                                    data._guide.Add(_popGuide[Convert.ToInt32(_guIdData[1])]);
                                    break;
                                case GuideType.CONDITION:
                                    data._guide.Add(_numberGuide[Convert.ToInt32(_guIdData[1])]);
                                    break;
                                case GuideType.NEXTSTAGE:
                                    {
                                        GuideData nextData = new GuideData();
                                        nextData._type = GuideType.NEXTSTAGE;
                                        data._guide.Add(nextData);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Add throws on a duplicate _guideId.
                        _guide.Add(data._guideId, data);
                    }
                    _reader.Close();
                    break;
                }
                case 9:
                {
                    // _btnMap is cleared after this because its strings were already copied into
                    // each GuideData; the per-type tables are kept.
                    Singleton<EntityManager>.Instance._guideEnity.init(_guide);
                    _btnMap.Clear();
                    D.c("加载引导数据");
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces the guide entity's _functionMap with one FunctionData per guide_condition
        /// record, parsing conditions the same way as loadGuide step 8, then calls save() on the
        /// entity. Records stay in file order and repeated functions are not merged. It uses no
        /// state from loadGuide.
        /// </summary>
        public void loadFuction()
        {
            if (Singleton<BusinessManager>.Instance._userBiz.isUnFirstGame())
            {
                return;
            }

            SReader _reader = SReader.Create("System/guide_condition.xd");
            // The list is replaced before any record is read, so an exception partway leaves the
            // entity with a partial list and save() is never reached.
            Singleton<EntityManager>.Instance._guideEnity._functionMap = new List<FunctionData>();
            for (int i = 0; i < _reader.RecordCount; i++)
            {
                FunctionData data = new FunctionData();
                data._function = (Function)_reader.readInt();
                data._conditions = new List<UnlockConditions>();
                string[] _condition = _reader.readString().Split(';');
                // An empty condition column splits into one empty entry, which Convert.ToInt32
                // rejects with FormatException.
                foreach (string _cond in _condition)
                {
                    string[] _con = _cond.Split(',');
                    UnlockConditions _new = new UnlockConditions();
                    _new._type = (ConditionType)Convert.ToInt32(_con[0]);
                    _new._param = new List<int>();
                    for (int i2 = 1; i2 < _con.Length; i2++)
                    {
                        _new._param.Add(Convert.ToInt32(_con[i2]));
                    }
                    data._conditions.Add(_new);
                }
                Singleton<EntityManager>.Instance._guideEnity._functionMap.Add(data);
            }
            _reader.Close();
            Singleton<EntityManager>.Instance._guideEnity.save();
            D.c("加载功能解锁表格");
        }
    }
}
