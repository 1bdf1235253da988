/*
 * First-level view base that adds nothing to BaseView.
 */
namespace Race
{
	/// <summary>
	/// 一级试图界面
	/// </summary>
	public class FirstBaseView:BaseView
	{
		public FirstBaseView()
		{
		}
	}
}
