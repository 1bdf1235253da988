/*
 * Plain data for one avatar option, carried from ChoosePhoto into its HeadBtn.
 */
using UnityEngine;
namespace Race{
	public class Info {
		public int _id;//头像ID
		public string _name;//头像名称
		public ChoosePhoto _choose;//管理在class
	}
}
