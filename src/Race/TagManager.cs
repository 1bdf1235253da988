/*
 * Holds string constants: three acclv levels and two jump board names.
 */
using UnityEngine;

namespace Race
{ 
	public static class TagManager {
		public const string ACCLV1= "acclv1";
		public const string ACCLV2= "acclv2";
		public const string ACCLV3= "acclv3";
		public const string JUMP_BOARD_ACC = "JumpBoardAcc";
		public const string JUMP_BOARD_NORMAL = "JumpBoardNormal";
	}
}
