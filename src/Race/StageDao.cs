/*
 * Loads the race game's static stage tables from .xd data files under Stage/ and persists the
 * player's stage progress. Each loader opens one file with SReader, reads RecordCount records
 * (mostly by reflection into a data class), turns packed string columns into arrays, dictionaries
 * or number pairs, and appends the results to public collections on this instance for other code
 * to read. Save state goes the other way: loadData and saveData move a StageEntity between
 * PlayerPrefsHelper and the EntityManager singleton. The loaders do not depend on one another, but
 * each adds to its collection rather than replacing it, so each is meant to run once per instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// Every loaded table is a public member of the instance, so consumers must read from the same
    /// StageDao instance that ran the loaders.
    /// </summary>
    public class StageDao
    {

        /// <summary>
        /// PlayerPrefsHelper key for the whole StageEntity; loadData and saveData both use it, so
        /// changing it makes loadData look under the new name and miss progress stored under the
        /// old one.
        /// </summary>
        private string KEY_STAGE = "StageEntity";
        /// <summary>
        /// This and the following competition lists start null and are created by their load method
        /// on first call; records are appended in file order, so a second call adds the same
        /// records again.
        /// </summary>
        public List<ClasicalCompetitionData> _clasicalList { get; set; }
        public List<TimeCompetitionData> _timeList { get; set; }
        public List<KnockoutCompetitionData> _knockoutList { get; set; }
        public List<PursuitCompetitionData> _pursuitList { get; set; }
        public List<ItemCompetitionData> _itemList { get; set; }
        public List<LicenseCompetitionData> _licenseList { get; set; }
        public List<NpcCarData> _npcCarList { get; set; }
        public List<AIGroupData> _aiGroupList { get; set; }
        public List<CompetitionData> _textbookList { get; set; }
        /// <summary>
        /// Keyed by AI type and filled only by loadAIData(); its Dictionary.Add calls throw
        /// ArgumentException if that method runs twice on the same instance.
        /// </summary>
        public Dictionary<AIConstant.AIType, List<AIData>> _aiMap { get; set; }

        /// <summary>
        /// Map rows keyed by their byte _mapID; a repeated ID in the file, or a second
        /// loadDataFromMapDataXD call, makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<int, MapData> _mapDataList = new Dictionary<int, MapData>();
        /// <summary>
        /// Stage rows in file order, appended by loadDataFromStageDataXD.
        /// </summary>
        public List<StageData> _stageList = new List<StageData>();

        // XD数据文件
        private string _mapPath = "Stage/map_data.xd";
        /// <summary>
        /// Both paths are handed unchanged to SReader.Create; the per-mode and AI loaders below
        /// pass path literals instead.
        /// </summary>
        private string _stagePath = "Stage/stage_data.xd";

        /// <summary>
        /// 加载存档数据
        /// </summary>
        public void loadData()
        {
            // When the helper yields null, the EntityManager keeps the StageEntity it already
            // holds instead of being set to null.
            StageEntity tempStageEntity = PlayerPrefsHelper.Get<StageEntity>(KEY_STAGE);
            if (tempStageEntity != null)
            {
                Singleton<EntityManager>.Instance._stageEntity = tempStageEntity;
            }
        }

        /// <summary>
        /// 存储存档数据
        /// </summary>
        public void saveData()
        {
            // Counterpart of loadData: writes the StageEntity the EntityManager holds at call time
            // as one object under KEY_STAGE.
            PlayerPrefsHelper.Save<StageEntity>(KEY_STAGE, Singleton<EntityManager>.Instance._stageEntity);
        }

        /// <summary>
        /// 从XD文件中加载获取关卡表数据
        /// </summary>
        public void loadDataFromMapDataXD()
        {
            // Columns are read one after another from the reader, so the order of the read calls
            // below must match the column order of map_data.xd; reading one out of order shifts
            // every later value.
            SReader sReader = SReader.Create(_mapPath);
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                MapData temp = new MapData();
                // A byte ID limits map IDs to 0–255; the same value becomes the _mapDataList key.
                temp._mapID = sReader.readByte();
                temp._mapName = sReader.readString();
                temp._prefabName = sReader.readString();
                temp._wayPointPath = sReader.readString();
                temp._sceneEvent = sReader.readString();
                temp._smallMap = sReader.readString();
                temp._carPos = sReader.readString();
                // The raw _carPos text is kept and also parsed; the list needs at least three
                // numbers, taken in order as x, y, z, e.g. 1, 0.5 and -3 give _carInitPos (1, 0.5,
                // -3); fewer makes the indexing throw.
                List<float> carPosList = XDParseUtil.parseFloatList(temp._carPos);
                temp._carInitPos = new Vector3();
                temp._carInitPos.x = carPosList[0];
                temp._carInitPos.y = carPosList[1];
                temp._carInitPos.z = carPosList[2];
                temp._offset = sReader.readString();
                // Only the first two offset values are used, as x and y of _offsetVec, so the
                // string must yield at least two.
                List<float> offsetList = XDParseUtil.parseFloatList(temp._offset);
                temp._offsetVec.x = offsetList[0];
                temp._offsetVec.y = offsetList[1];
                // Unlike the position columns, the proportion is read directly as a float rather
                // than parsed from text.
                temp._mapProportion = sReader.readFloat();
                temp._skybox = sReader.readString();


                _mapDataList.Add(temp._mapID, temp);
            }
            sReader.Close();

        }


        /// <summary>
        /// 从XD文件中加载获取比赛表中的数据
        /// </summary>
        public void loadDataFromStageDataXD()
        {
            // Each stage row is filled by reflection first; the parse steps after it turn the raw
            // *Str columns into typed members and therefore must follow the deserialize call.
            SReader sReader = SReader.Create(_stagePath);
            for (int i = 0; i < sReader.RecordCount; i++)
            {
                StageData temp = new StageData();
                temp = ReflectionUtil.dezelizebile<StageData>(temp, ref sReader);
                // 过关奖励解析
                temp._passArawdParamsArr = XDParseUtil.parseArray<float>(temp._passArawdParamStr);
                // The award string becomes a PropType-to-count dictionary.
                temp._passAward = XDParseUtil.parseDictionary<UserConstant.PropType, int>(temp._passAwardStr);
                // 过关条件描述解析
                temp._conditionDesArr = XDParseUtil.parseStringArray(temp._conditionDesStr);
                temp._conditionDesArr2 = XDParseUtil.parseStringArray(temp._conditionDesStr2);
                // 结果统计
                temp._resultStatisticsArr = XDParseUtil.parseArray<StageConstant.ConditionType>(temp._resultStatisticsStr);
                temp._resultStatisticsDesArr = XDParseUtil.parseStringArray(temp._resultStatisticsDesStr);
                temp._resultStatisticsParamsArr = XDParseUtil.parseArray<float>(temp._resultStatisticsParamStr);

                //过关条件
                temp._passCondition = new List<StageCondition>();
                // Pass conditions are ';'-separated entries, each split again on ',' into a type
                // token and a value token; two entries yield two StageCondition objects.
                string[] passConditionArr = XDParseUtil.parseStringArray(temp._passConditionStr,';');
              
				for (int j = 0; j < passConditionArr.Length; j++) {
					string result = passConditionArr[j];
					string[] conditionArr = XDParseUtil.parseStringArray (result,',');
					StageCondition stageCondition = new StageCondition ();
					// Position decides the role: only the first entry (j == 0) is flagged as the
					// pass condition, later ones keep the flag false.
					if (j == 0) {
						stageCondition._isPassCondition = true;
					} else {
						stageCondition._isPassCondition = false;
					}

                    // A null type token only logs the stage ID; the entry is still converted and
                    // added below.
                    if (conditionArr[0] == null)
                    {
                        Debug.Log(temp._stageID);
                    }

					stageCondition._type = GenericityUtil.convertType<StageConstant.ConditionType> (conditionArr [0]);

					// USE_CAR_STAR packs several numbers joined by '_' into its value token, e.g.
					// "3_5" becomes _valueArr {3, 5}; _value is not assigned for this type.
					if (stageCondition._type == StageConstant.ConditionType.USE_CAR_STAR) {
						string[] valueArr = XDParseUtil.parseStringArray (conditionArr [1],'_');
						if (valueArr != null) {
							stageCondition._valueArr = Array.ConvertAll<string, float> (valueArr, delegate(string ss) {
								return float.Parse (ss);
							});
						}
					} else {
						// Every other type reads a single number from conditionArr[1], so an entry
						// without a value token fails here.
						stageCondition._value = GenericityUtil.convertType<float> (conditionArr [1]);
					}

					temp._passCondition.Add (stageCondition);

				}



                // Added only after all derived fields are set, so readers of _stageList get fully
                // parsed stages.
                _stageList.Add(temp);

            }


            sReader.Close();
        }

        #region -------------------------------------竞赛 模式 ------------------------------------------

        ///经典模式模式



        /// <summary>
        /// 加载经典模式文件
        /// </summary>
        public void loadClasicalData()
        {

            // Created lazily; existing contents are kept and the file's records appended after
            // them.
            if (_clasicalList == null)
            {
                _clasicalList = new List<ClasicalCompetitionData>();
            }

            SReader sReader = SReader.Create("Stage/stage_clasical.xd");
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                ClasicalCompetitionData temp = new ClasicalCompetitionData();
                temp = ReflectionUtil.dezelizebile<ClasicalCompetitionData>(temp, ref sReader);
                // The NPC column is parsed into a short array, a step every competition loader
                // repeats.
                temp._npcArr = XDParseUtil.parseShortArray(temp._npcArrStr);
                _clasicalList.Add(temp);
            }

            sReader.Close();
        }


        /// <summary>
        /// 加载计时模式文件
        /// </summary>
        public void loadTimeData()
        {

            if (_timeList == null)
            {
                _timeList = new List<TimeCompetitionData>();
            }
            SReader sReader = SReader.Create("Stage/stage_time.xd");
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                TimeCompetitionData temp = new TimeCompetitionData();
                temp = ReflectionUtil.dezelizebile<TimeCompetitionData>(temp, ref sReader);
                temp._npcArr = XDParseUtil.parseShortArray(temp._npcArrStr);
                _timeList.Add(temp);
            }

            sReader.Close();
        }


        /// <summary>
        /// 加载淘汰模式文件
        /// </summary>
        public void loadKnockoutData()
        {

            if (_knockoutList == null)
            {
                _knockoutList = new List<KnockoutCompetitionData>();
            }
            SReader sReader = SReader.Create("Stage/stage_knockout.xd");
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                KnockoutCompetitionData temp = new KnockoutCompetitionData();
                temp = ReflectionUtil.dezelizebile<KnockoutCompetitionData>(temp, ref sReader);
                temp._npcArr = XDParseUtil.parseShortArray(temp._npcArrStr);
                // Knockout rows additionally parse _weedoutTimeStr into a float array, a step only
                // this mode has.
                temp._weedoutTimeArr = XDParseUtil.parseFloatArray(temp._weedoutTimeStr);
                _knockoutList.Add(temp);
            }

            sReader.Close();

        }


        /// <summary>
        /// 加载追逐赛文件
        /// </summary>
        public void loadPursuitData()
        {

            if (_pursuitList == null)
            {
                _pursuitList = new List<PursuitCompetitionData>();
            }
            SReader sReader = SReader.Create("Stage/stage_pursuit.xd");
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                PursuitCompetitionData temp = new PursuitCompetitionData();
                temp = ReflectionUtil.dezelizebile<PursuitCompetitionData>(temp, ref sReader);
                temp._npcArr = XDParseUtil.parseShortArray(temp._npcArrStr);
                _pursuitList.Add(temp);
            }

            sReader.Close();

        }


        /// <summary>
        /// 加载道具赛文件
        /// </summary>
        public void loadItemData()
        {

            if (_itemList == null)
            {
                _itemList = new List<ItemCompetitionData>();
            }
            SReader sReader = SReader.Create("Stage/stage_item.xd");
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                ItemCompetitionData temp = new ItemCompetitionData();
                temp = ReflectionUtil.dezelizebile<ItemCompetitionData>(temp, ref sReader);
                temp._npcArr = XDParseUtil.parseShortArray(temp._npcArrStr);
                _itemList.Add(temp);
            }


            sReader.Close();

        }


        /// <summary>
        /// 加载驾照考试文件
        /// </summary>
        public void loadLicenseData()
        {

            if (_licenseList == null)
            {
                _licenseList = new List<LicenseCompetitionData>();
            }
            SReader sReader = SReader.Create("Stage/stage_license.xd");
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                LicenseCompetitionData temp = new LicenseCompetitionData();
                temp = ReflectionUtil.dezelizebile<LicenseCompetitionData>(temp, ref sReader);
                temp._npcArr = XDParseUtil.parseShortArray(temp._npcArrStr);
                _licenseList.Add(temp);
            }


            sReader.Close();

        }


        /// <summary>
        /// 加载教程模式文件
        /// </summary>
        public void loadTextBookData()
        {

            if (_textbookList == null)
            {
                _textbookList = new List<CompetitionData>();
            }
            SReader sReader = SReader.Create("Stage/stage_textbook.xd");
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                // The textbook table uses the base CompetitionData class rather than a
                // mode-specific subclass; only the NPC array is derived.
                CompetitionData temp = new CompetitionData();
                temp = ReflectionUtil.dezelizebile<CompetitionData>(temp, ref sReader);
                temp._npcArr = XDParseUtil.parseShortArray(temp._npcArrStr);
                _textbookList.Add(temp);

            }

            sReader.Close();

        }

        #endregion

        /// <summary>
        /// 加载Npc车辆数据
        /// </summary>
        public void loadNpcCarData()
        {
            if (_npcCarList == null)
            {
                _npcCarList = new List<NpcCarData>();
            }
            string path = "Stage/npc_data.xd";
            SReader sReader = SReader.Create(path);
            for (int i = 0; i < sReader.RecordCount; i++)
            {

                NpcCarData temp = new NpcCarData();
                // NPC car rows need no post-processing; the reflected fields are stored as read.
                temp = ReflectionUtil.dezelizebile<NpcCarData>(temp, ref sReader);
                _npcCarList.Add(temp);
            }
            sReader.Close();
        }


        /// <summary>
        /// 加载AI分组数据
        /// </summary>
        public void loadAIGroupData()
        {
            if (_aiGroupList == null)
            {
                _aiGroupList = new List<AIGroupData>();
            }
            string path = "Stage/ai_data.xd";
            SReader sReader = SReader.Create(path);
            for (int i = 0; i < sReader.RecordCount; i++)
            {
                AIGroupData temp = new AIGroupData();
                temp = ReflectionUtil.dezelizebile<AIGroupData>(temp, ref sReader);

                // _aiListStr becomes a dictionary from AI type to a short value for that type.
                temp._aiList = XDParseUtil.parseDictionary<AIConstant.AIType, short>(temp._aiListStr);

                _aiGroupList.Add(temp);
            }
            sReader.Close();
        }
        /// <summary>
        /// 加载AI数据
        /// </summary>
        public void loadAIData()
        {
            if (_aiMap == null)
            {
                _aiMap = new Dictionary<AIConstant.AIType, List<AIData>>();
            }

          
            // Each AI type gets the records of its own file, read with the data class named here,
            // and that class decides which fields reflection fills; HPR_BEGIN, HPR_NOS and LPR_NOS
            // use PRAIData while the remaining HPR types use HPRAIData.
            _aiMap.Add(AIConstant.AIType.HPR_BEGIN, loadAIData<PRAIData>(AIConstant.AIType.HPR_BEGIN));

          
            _aiMap.Add(AIConstant.AIType.HPR_BEHIND2END, loadAIData<HPRAIData>(AIConstant.AIType.HPR_BEHIND2END));

     
            _aiMap.Add(AIConstant.AIType.HPR_BEHIND_FAR, loadAIData<HPRAIData>(AIConstant.AIType.HPR_BEHIND_FAR));

       
            _aiMap.Add(AIConstant.AIType.HPR_HEHIND_NEAR, loadAIData<HPRAIData>(AIConstant.AIType.HPR_HEHIND_NEAR));

          
            _aiMap.Add(AIConstant.AIType.HPR_LEAD2END, loadAIData<HPRAIData>(AIConstant.AIType.HPR_LEAD2END));

         
            _aiMap.Add(AIConstant.AIType.HPR_LEAD, loadAIData<HPRAIData>(AIConstant.AIType.HPR_LEAD));

            _aiMap.Add(AIConstant.AIType.HPR_NOS, loadAIData<PRAIData>(AIConstant.AIType.HPR_NOS));

            _aiMap.Add(AIConstant.AIType.LPR_LEAD, loadAIData<LPRAIData>(AIConstant.AIType.LPR_LEAD));

            _aiMap.Add(AIConstant.AIType.LPR_BEHIND, loadAIData<LPRAIData>(AIConstant.AIType.LPR_BEHIND));

          
            _aiMap.Add(AIConstant.AIType.LPR_NOS, loadAIData<PRAIData>(AIConstant.AIType.LPR_NOS));

           
            // The six movement types share MoveAIData, each reading its own file.
            _aiMap.Add(AIConstant.AIType.BLOCK, loadAIData<MoveAIData>(AIConstant.AIType.BLOCK));

           
            _aiMap.Add(AIConstant.AIType.COOLISION, loadAIData<MoveAIData>(AIConstant.AIType.COOLISION));

          
            _aiMap.Add(AIConstant.AIType.DODGE, loadAIData<MoveAIData>(AIConstant.AIType.DODGE));



            _aiMap.Add(AIConstant.AIType.DODGE_ITEM, loadAIData<MoveAIData>(AIConstant.AIType.DODGE_ITEM));


            _aiMap.Add(AIConstant.AIType.MOVE2_ITEM, loadAIData<MoveAIData>(AIConstant.AIType.MOVE2_ITEM));


            _aiMap.Add(AIConstant.AIType.CHOOSE_WAY, loadAIData<MoveAIData>(AIConstant.AIType.CHOOSE_WAY));

            

            // NOS uses NosAIData, not the ItemNosAIData of ITEM_NOS, so its records get no min/max
            // split.
            _aiMap.Add(AIConstant.AIType.NOS, loadAIData<NosAIData>(AIConstant.AIType.NOS));



            _aiMap.Add(AIConstant.AIType.ITEM_NOS, loadAIData<ItemNosAIData>(AIConstant.AIType.ITEM_NOS));



            _aiMap.Add(AIConstant.AIType.ITEM_MISSILE, loadAIData<ItemMissileAIData>(AIConstant.AIType.ITEM_MISSILE));



            _aiMap.Add(AIConstant.AIType.ITEM_PROTECT, loadAIData<ItemPotectAIData>(AIConstant.AIType.ITEM_PROTECT));



            _aiMap.Add(AIConstant.AIType.ITEM_IMPRISON, loadAIData<ItemImprisonAIData>(AIConstant.AIType.ITEM_IMPRISON));



            // ItemShelterAIData has no split branch in the generic loader, so these records are
            // stored exactly as deserialized.
            _aiMap.Add(AIConstant.AIType.ITEM_SHELTER, loadAIData<ItemShelterAIData>(AIConstant.AIType.ITEM_SHELTER));



            _aiMap.Add(AIConstant.AIType.ITEM_LANDMINE, loadAIData<ItemLandmineAIData>(AIConstant.AIType.ITEM_LANDMINE));



            _aiMap.Add(AIConstant.AIType.ITEM_ICE_ROAD, loadAIData<ItemIceAIData>(AIConstant.AIType.ITEM_ICE_ROAD));



            _aiMap.Add(AIConstant.AIType.ITEM_AIRSHIP, loadAIData<ItemAirshipAIData>(AIConstant.AIType.ITEM_AIRSHIP));


            _aiMap.Add(AIConstant.AIType.ITEM_RANDOMITEMBOX, loadAIData<ItemRandomMitemboxAIData>(AIConstant.AIType.ITEM_RANDOMITEMBOX));


            _aiMap.Add(AIConstant.AIType.ITEM_ACCPROTECT, loadAIData<ItemAccProtectAIData>(AIConstant.AIType.ITEM_ACCPROTECT));


        }


        /// <summary>
        /// Reads one AI file: creates a T per record, fills it by reflection, derives min/max pairs
        /// for item classes that have a split overload, and returns the records typed as the AIData
        /// base.
        /// </summary>
        private List<AIData> loadAIData<T>(AIConstant.AIType aiType) where T : AIData, new()
        {
            // The file name uses the enum's numeric value, e.g. a type whose value is 12 reads
            // Stage/ai_12.xd, so renumbering AIType changes which file each type loads.
            string path = "Stage/ai_" + (byte)aiType + ".xd";

            SReader sReader = SReader.Create(path);
            List<AIData> _aiDataList = new List<AIData>();
            for (int i = 0; i < sReader.RecordCount; i++)
            {
                T temp = new T();
                temp = ReflectionUtil.dezelizebile<T>(temp, ref sReader);
                // typeof comparisons match only the exact class, so a subclass of one of these
                // item types gets no split; the cast goes through object because C# does not
                // convert a type parameter directly to an unrelated concrete class.
                if (typeof(ItemNosAIData) == typeof(T))
                {
                    split((ItemNosAIData)(object)temp);
                }
                else if (typeof(ItemMissileAIData) == typeof(T))
                {
                    split((ItemMissileAIData)(object)temp);
                }
                else if (typeof(ItemPotectAIData) == typeof(T))
                {
                    split((ItemPotectAIData)(object)temp);
                }
                else if (typeof(ItemImprisonAIData) == typeof(T))
                {
                    split((ItemImprisonAIData)(object)temp);
                }
                else if (typeof(ItemLandmineAIData) == typeof(T))
                {
                    split((ItemLandmineAIData)(object)temp);
                }
                else if (typeof(ItemIceAIData) == typeof(T))
                {
                    split((ItemIceAIData)(object)temp);
                }
                else if (typeof(ItemAirshipAIData) == typeof(T))
                {
                    split((ItemAirshipAIData)(object)temp);
                }
                else if (typeof(ItemRandomMitemboxAIData) == typeof(T))
                {
                    split((ItemRandomMitemboxAIData)(object)temp);
                }
                else if (typeof(ItemAccProtectAIData) == typeof(T))
                {
                    split((ItemAccProtectAIData)(object)temp);
                }


                // Added whether or not a split ran, so the list holds one entry per record read.
                _aiDataList.Add(temp);

            }
            sReader.Close();
            return _aiDataList;


        }


        private void split(ItemNosAIData itemNosAIData)
        {
            // Each split overload expects a "min,max" pair such as "0.5,2", parsed with the
            // invariant culture so '.' is the decimal point on every device locale: _minTime
            // becomes 0.5 and _maxTime 2. A string without a comma throws
            // IndexOutOfRangeException, non-numeric text throws FormatException, and parts after
            // the second are ignored.
            string[] arr = itemNosAIData._randomTime.Split(',');
            itemNosAIData._minTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemNosAIData._maxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);
        }


        private void split(ItemMissileAIData itemMissileAIData)
        {
            // Two independent pairs: the _hasCarTime range, then the _laterHasCarTime range, each
            // split and parsed the same way.
            string[] arr = itemMissileAIData._hasCarTime.Split(',');
            itemMissileAIData._hasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemMissileAIData._hasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);

            arr = itemMissileAIData._laterHasCarTime.Split(',');
            itemMissileAIData._laterHasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemMissileAIData._laterHasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);
        }


        private void split(ItemPotectAIData itemPotectAIData)
        {
            // Same min,max pattern, applied to _hasMissileTime.
            string[] arr = itemPotectAIData._hasMissileTime.Split(',');
            itemPotectAIData._hasMissileMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemPotectAIData._hasMissileMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);
        }


        private void split(ItemImprisonAIData itemImprisonAIData)
        {
            string[] arr = itemImprisonAIData._hasCarTime.Split(',');
            itemImprisonAIData._hasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemImprisonAIData._hasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);

            arr = itemImprisonAIData._laterHasCarTime.Split(',');
            itemImprisonAIData._laterHasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemImprisonAIData._laterHasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);
        }

        private void split(ItemLandmineAIData itemLandmineAIData)
        {
            // Only the _hasCarTime pair exists here, unlike the imprison, airship and ice
            // overloads that also split _laterHasCarTime.
            string[] arr = itemLandmineAIData._hasCarTime.Split(',');
            itemLandmineAIData._hasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemLandmineAIData._hasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);

        }


        private void split(ItemAirshipAIData itemAirshipAIData)
        {
            string[] arr = itemAirshipAIData._hasCarTime.Split(',');
            itemAirshipAIData._hasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemAirshipAIData._hasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);

            arr = itemAirshipAIData._laterHasCarTime.Split(',');
            itemAirshipAIData._laterHasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemAirshipAIData._laterHasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);
        }


        private void split(ItemRandomMitemboxAIData itemRandomMitemboxAIData)
        {
            // Only the _hasCarTime pair is split for random item box data.
            string[] arr = itemRandomMitemboxAIData._hasCarTime.Split(',');
            itemRandomMitemboxAIData._hasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemRandomMitemboxAIData._hasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);

        }


        private void split(ItemAccProtectAIData itemAccProtectAIData)
        {
            // The pair comes from _time and fills _minTime and _maxTime.
            string[] arr = itemAccProtectAIData._time.Split(',');
            itemAccProtectAIData._minTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemAccProtectAIData._maxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);
        }


        private void split(ItemIceAIData itemIceAIData)
        {
            // Same two-pair layout as the missile, imprison and airship overloads.
            string[] arr = itemIceAIData._hasCarTime.Split(',');
            itemIceAIData._hasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemIceAIData._hasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);

            arr = itemIceAIData._laterHasCarTime.Split(',');
            itemIceAIData._laterHasCarMinTime = Convert.ToSingle(arr[0], CultureInfo.InvariantCulture);
            itemIceAIData._laterHasCarMaxTime = Convert.ToSingle(arr[1], CultureInfo.InvariantCulture);
        }
    }
}
