/// <summary>
/// Accumulates the player's race statistics as public counters and totals. Most start at zero, but
/// _itemThreeWin and _itemFiveWin start at 8 and 9. The constructor resets the two streak counts.
/// </summary>
public class StatisticsEntity
{
	public StatisticsEntity()
	{
		_threeCount = 0;
		_fiveCount = 0;
	}
	public int _itemRaceNum;	   //道具赛次数
	public int _itemRankFirst;	   //道具赛第一名次数
	public int _itemRankLast;	  //道具赛前五名次数
	public int _itemAttackNum;   //攻击道具个数
	public int _itemDefenseNum;  //防御道具个数
	public int _itemAcc;			  //道具赛加速次数
	public int _itemPickItemBox; //拾取道具次数
	public int _itemThreeWin = 8;  //三连冠
	public int _itemFiveWin = 9; //五连冠
	public int _threeCount  { get; set; }//连续成功三次
	public int _fiveCount{ get; set; }//连续成功五次
	public int _gold;  //金币总数
	public int _modMoney; //零部件商店消费的总金币
	public float _drift ; //漂移时间
	public float _accTime; //总加速时间
	public float _airTime;//总滞空时间
	public int _accTimes;//加速次数
};
