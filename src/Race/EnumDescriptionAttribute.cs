/*
 * Attribute that stores a description string passed at construction and exposes it read-only
 * through Description, for tagging enum values.
 */
using System;

namespace Race{
	public class EnumDescriptionAttribute : Attribute
	{
		private string m_strDescription;
		
		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="strPrinterName">描述</param>
		public EnumDescriptionAttribute(string strPrinterName)
		{
			m_strDescription = strPrinterName;
		}
		
		/// <summary>
		/// 获取描述
		/// </summary>
		public string Description
		{
			get { return m_strDescription; }
		}
	}
}
