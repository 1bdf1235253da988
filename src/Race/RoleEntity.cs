/*
 * Owns the player's character records keyed by role id, created empty, and the selected character
 * id, which defaults to 0.
 */
using System.Collections.Generic;

namespace Race
{
    public class RoleEntity
    {
		public RoleEntity ()
		{
			_roleMap = new Dictionary<byte, RoleInfoEntity> ();
		}

		/// <summary>
		/// 角色信息字典
		/// </summary>
		public Dictionary<byte, RoleInfoEntity> _roleMap {
			get;
			set;
		}
		/// <summary>
		/// 当前选择的猫
		/// </summary>
		public byte _curRoleId;
    }
}
