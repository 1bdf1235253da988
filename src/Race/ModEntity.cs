/*
 * Holds owned and equipped car parts by part type. The constructor seeds an empty owned list for
 * each of six part types, so _ownMod[type] works for those types without a key check. _curMod
 * starts empty and needs ContainsKey or TryGetValue before reading.
 */
using System.Collections.Generic;

namespace Race
{
    public class ModEntity
    {
		public ModEntity ()
		{			
			_ownMod = new Dictionary<ModConstant.ModType, List<short>>();
			_curMod = new Dictionary<ModConstant.ModType, short>();
			_lotteryData = new List<ModData>();
			_ownMod.Add(ModConstant.ModType.AIRPOART, new List<short>());
			_ownMod.Add(ModConstant.ModType.EMPENNAGE, new List<short>());
			_ownMod.Add(ModConstant.ModType.SHELL, new List<short>());
			_ownMod.Add(ModConstant.ModType.SPOILER, new List<short>());
			_ownMod.Add(ModConstant.ModType.WHEEL, new List<short>());
			_ownMod.Add (ModConstant.ModType.AIRMODEL, new List<short> ());
		}

		public Dictionary<ModConstant.ModType,List<short>> _ownMod{get;set;}

		public Dictionary<ModConstant.ModType,short> _curMod{get;set;}

		public List<ModData> _lotteryData{get;set;}
	}
}
