/*
 * Maps each garage card-draw _index to its _cost from lottery_data. The dictionary is created once
 * in the constructor, so calling loadDataFromXD twice throws on the first repeated index.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


namespace Race
{
    /// <summary>
    /// 车库抽卡dao
    /// </summary>
    public class LotteryDao
    {
        public Dictionary<short,int> _lotteryDataDir;
        private string _looterPath = "System/lottery_data.xd";
        public LotteryDao()
        {
            _lotteryDataDir = new Dictionary<short, int>();
        }
        public void loadDataFromXD()
        {
            SReader _reader = SReader.Create(_looterPath);
            for (int i = 0; i < _reader.RecordCount; i += 1)
            {
                LotteryData _LotteryData = new LotteryData();
                _LotteryData = ReflectionUtil.dezelizebile<LotteryData>(_LotteryData,ref _reader);
                // Only _index and _cost are kept; the rest of each LotteryData is dropped.
                _lotteryDataDir.Add(_LotteryData._index, _LotteryData._cost);
            }
            _reader.Close();
        }
    }
}
