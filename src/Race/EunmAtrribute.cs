/*
 * Adds a GetDescribe extension to any Enum. It uses reflection to read the
 * EnumDescriptionAttribute text from the field that matches the value.
 */
using System;
using System.Reflection;

namespace Race
{
    /// <summary>
    /// Enum扩展
    /// </summary>
    public static class EunmAtrribute
    {
        #region 获取枚举描述
        /// <summary>
        /// 获取枚举描述
        /// </summary>
        public static string GetDescribe(this Enum em)
        {
            Type type = em.GetType();

            FieldInfo fd = type.GetField(em.ToString());

            // A value with no field of that name, such as an undefined number, returns an empty
            // string.
            if (fd == null)
            {
                return string.Empty;
            }
            else
            {
                object[] attributes = fd.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);

                string desc = string.Empty;

                // If several attributes are present, the last one wins; if there are none, the
                // result stays empty.
                foreach (EnumDescriptionAttribute attribute in attributes)
                {
                    desc = attribute.Description;
                }

                return desc;
            }
        }
        #endregion
    }
}
