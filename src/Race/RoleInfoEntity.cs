/*
 * Per-character progress: id, level and unlock flag, all defaulting to zero or false.
 */
namespace Race
{
	public class RoleInfoEntity
	{
		public RoleInfoEntity ()
		{

		}
		/// <summary>
		/// 角色id
		/// </summary>
		public byte _roleId {
			get;
			set;
		}
		/// <summary>
		/// 角色等级
		/// </summary>
		public byte _roleLevel {
			get;
			set;
		}
		/// <summary>
		/// 是否解锁
		/// </summary>
		public bool _isUnLock {
			get;
			set;
		}

	}
}
