/*
 * One statistics line in the settlement popup's right list. init takes a pooled Info prefab,
 * parents it under the popup's right content and shows the description with a value of 0.
 * refreshStatisticsInfo runs after the popup assigns the real statistics and shows the value for
 * this condition type. For five listed types it also shows the gold earned; for any other type it
 * hides the gold icon and amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
	public class RaceSettleStatisticsInfo
	{

		private PopRaceSettleView _popRaceSettle;

		private Transform _info;

		public string       _resultStatisticsDes;

		private Text        _infoDes;
		private Text        _infoContent;
		private Text        _infoMoney;
		private Image       _goldIcon;

		public StageConstant.ConditionType _resultStatisticsType;

		public RaceStatistics _raceStatistics;

		public StageData      _stageData;

		public void init(PopRaceSettleView popRaceSettle)
		{
			_popRaceSettle = popRaceSettle;
			// Placeholder until the popup assigns the real statistics just before it calls
			// refresh.
			_raceStatistics = new RaceStatistics();
			initTranform();
			initInfoData();
		}

		private void initTranform()
		{
			_info           = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/RaceSettle/Info").transform;
			_infoDes        = _info.Find("InfoDes/InfoType").GetComponent<Text>();
			_infoContent    = _info.Find("InfoDes/InfoContent").GetComponent<Text>();
			_infoMoney      = _info.Find("InfoDes/MoneyNum").GetComponent<Text>();
            _goldIcon = _info.Find("InfoDes/GoldIcon").GetComponent<Image>();
            UIHelper.setParent(_info.GetComponent<RectTransform>(), _popRaceSettle._rightContent);
        }

		private  void initInfoData()
		{
			_infoDes.text     = _resultStatisticsDes + ":";
			_infoContent.text = "0";
		}

		private bool isShowMoney()
		{
			 // Gold is shown for drift distance, collision count, flight time, flight count and
			 // nitro time.
			 if(_resultStatisticsType == StageConstant.ConditionType.DRIFT_METER ||
				 _resultStatisticsType == StageConstant.ConditionType.COLLISION_TIMES ||
				 _resultStatisticsType == StageConstant.ConditionType.FLY_TIME ||
				 _resultStatisticsType == StageConstant.ConditionType.FLY_TIMES ||
				 _resultStatisticsType == StageConstant.ConditionType.NOS_TIME)
			 {
				 return true;
			 }
				
			return false;
		}

		public void refreshStatisticsInfo()
		{
			_infoContent.text  = _raceStatistics.getValue(_resultStatisticsType);

			if (isShowMoney())
			{
                _goldIcon.gameObject.SetActive(true);
				// The gold is worked out from the popup's stage id and this row's condition type.
				_infoMoney.text    = "+" + Singleton<BusinessManager>.Instance._stageBiz.getStatisticsGlod(_popRaceSettle._stageId, _raceStatistics, _resultStatisticsType);
			}
			else
			{
                _goldIcon.gameObject.SetActive(false);
                _infoMoney.gameObject.SetActive(false);
			}


		}
	}
}
