/*
 * Static configuration for one playable character: id, name, unlock skill level text, description,
 * portrait image names, name image and a gold price.
 */
namespace Race
{
    public class RoleData
    {
        public byte _roleId { get; set; }

        public string _name { get; set; }

        public string _unlockSkillLevel { get; set; }

        public string _des { get; set; }

        public string _photoName { get; set; }

        public string _photoBig { get; set; }
        /// <summary>
        /// 人物解锁界面名称图片
        /// </summary>
        public string _roleNameImg { get; set; }

        public int _goldPrice { get; set; }

        public RoleData()
        { }
    }
}
