/*
 * One reward line in the settlement popup's left list. init takes a pooled icon prefab, parents it
 * under the popup's left content and fills the name and amount from the prop table. After the
 * popup assigns the race statistics, refreshPropInfo works out gold from the stage id, the
 * player's rank and the competition type. It fills bonus lines, a role line and then a month or
 * week card line, into numbered Infor slots, and writes the popup's shared total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace Race
{
	public class RaceSettlePropInfo
	{

		private PopRaceSettleView _popRaceSettle;

		private Transform _icon;


		/// <summary>
		/// Keyed by prop type; _iconType must be a key, or the indexer throws KeyNotFoundException.
		/// </summary>
		public Dictionary<UserConstant.PropType, PropData> _propDic = Singleton<DaoManager>.Instance._propDao._propMap;

		public UserConstant.PropType _iconType;

		public Dictionary<UserConstant.PropType, int> _passAward;

		public StageConstant.ConditionType _resultStatisticsType;

		public RaceStatistics _raceStatistics;

		public int _rewardValue;

		private Image _iconImg;
		private Text _goldName;
		private Text _goldMoneyNum;

		private Text _roleName;
		private Text _roleMoneyNum;

		private Text _cardName;
		private Text _cardMoneyNum;

		private Text _totalMoneyNum;

		/// <summary>
		/// Next free Infor slot for a bonus line; only the role line moves it forward.
		/// </summary>
		private int _indexOfInfor;

		public void init(PopRaceSettleView popRaceSettle)
		{
			_popRaceSettle = popRaceSettle;
			initTranForm();
			initIconData();
			_indexOfInfor     = 0;
		}

		private void initTranForm()
		{
			_icon             = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/RaceSettle/Icon").transform;

			_iconImg          = _icon.Find("Icon/Image").GetComponent<Image>();
			_goldName         = _icon.Find("Icon/GoldAbout/Name").GetComponent<Text>();
			_goldMoneyNum     = _icon.Find("Icon/GoldAbout/MoneyNum").GetComponent<Text>();

            // The total text belongs to the popup, not this icon, so every icon writes the same
            // field and the last refresh wins.
            _totalMoneyNum = _popRaceSettle._leftPart.Find("Total/TotalMoneyNum").GetComponent<Text>();
            UIHelper.setParent(_icon.GetComponent<RectTransform>(), _popRaceSettle._leftContent);
		}

		private void initIconData()
		{
			var spIconName        = _propDic[_iconType]._icon;

			_goldName.text        = _propDic[_iconType]._name;
			_goldMoneyNum.text    = "x" + Convert.ToString(_rewardValue);

		}

		public void refreshPropInfo()
		{
			byte stageId               = _popRaceSettle._stageId;
			// getValue returns text (the statistics rows assign it to a Text), and the rank is
			// parsed from it here.
			int resultRank             = Convert.ToInt32(_raceStatistics.getValue(StageConstant.ConditionType.RANK));
			StageConstant.CompetitionType competitionType
				= Singleton<BusinessManager>.Instance._raceBiz._competitionType;

			// Only the gold icon shows a computed award; any other prop shows the fixed reward
			// value.
			if (_iconType == UserConstant.PropType.GOLD)
			{
				var  goldMoney        = Singleton<BusinessManager>.Instance._stageBiz.getResultAwardGold(stageId, resultRank, competitionType);
				 _goldMoneyNum.text    = "x" + goldMoney.ToString();
			}
			else
			{
				_goldMoneyNum.text    = "x" + _rewardValue;
			}

			var spIconName            = _propDic[_iconType]._icon;
			_iconImg.sprite           = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", spIconName);

 			var roleMoney             = Singleton<BusinessManager>.Instance._stageBiz.getRoleAddGold(stageId, resultRank, competitionType);
			// The role line takes a slot only when its bonus is not zero. With a role bonus the
			// card goes to Infor1; without one it goes to Infor0.
			if (roleMoney != 0)
			{
				_roleName       = _icon.Find("Icon/Infor" + _indexOfInfor + "/Name").GetComponent<Text>();
                _roleMoneyNum   = _icon.Find("Icon/Infor" + _indexOfInfor + "/MoneyNum").GetComponent<Text>();

                _roleName.text  = "角色";
                _roleMoneyNum.text = "x" + roleMoney;
				_indexOfInfor++;
			}

			// The month card is checked first, so if both cards are bought only the month card
			// line appears.
			if (Singleton<EntityManager>.Instance._payEntity._monthCardEntity._isBuy)
			{
				var cardMoney     = Singleton<BusinessManager>.Instance._stageBiz.getMonthCardAddGold(stageId, resultRank, competitionType);
                _cardName       = _icon.Find("Icon/Infor" + _indexOfInfor + "/Name").GetComponent<Text>();
                _cardMoneyNum   = _icon.Find("Icon/Infor" + _indexOfInfor + "/MoneyNum").GetComponent<Text>();

                _cardName.text  = "月卡";
                _cardMoneyNum.text = "x" + cardMoney;
			}
			else if (Singleton<EntityManager>.Instance._payEntity._weekCardEntity._isBuy)
			{
				var cardMoney     = Singleton<BusinessManager>.Instance._stageBiz.getWeekCardAddGold(stageId, resultRank, competitionType);
                _cardName       = _icon.Find("Icon/Infor" + _indexOfInfor + "/Name").GetComponent<Text>();
                _cardMoneyNum   = _icon.Find("Icon/Infor" + _indexOfInfor + "/MoneyNum").GetComponent<Text>();

                _cardName.text  = "周卡";
                _cardMoneyNum.text = "x" + cardMoney;
			}

			// The total comes from a separate stage call that also takes the race statistics, not
			// from adding up the lines shown above.
			int totalMoney        = Singleton<BusinessManager>.Instance._stageBiz.gainTotalResultAwardGlod(stageId, 
				resultRank, competitionType, _raceStatistics);
			_totalMoneyNum.text   = "x" + totalMoney;


		}
	}
}
