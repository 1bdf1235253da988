/*
 * Drives one reward slot of the sign-in view. init stores the slot transform and finds its Icon
 * and Prize children, so it must run before refresh. refresh shows the slot with the given text
 * and the icon listed for the prop type in the prop table, at the sprite's native size. hide
 * deactivates the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Race;
namespace Race
{
    public class SignInAwardCell
    {
        private Transform _root;
        private Image _icon;
        private Text _prize;
        private string _desc;
        private UserConstant.PropType _propType;
        private SignInView _signInView;

        public SignInAwardCell()
            : base()
        { }

        public void init(SignInView signInView, Transform go)
        {
            _root = go;
            _signInView = signInView;
            layout();
        }

        private void layout()
        {
            _icon = _root.FindChild("Icon").GetComponent<Image>();
            _prize = _root.FindChild("Prize").GetComponent<Text>();
        }

        public void refresh(string desc, UserConstant.PropType type)
        {
            _propType = type;
            _desc = desc;
            _prize.text = _desc;
            _root.gameObject.SetActive(true);
            _icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[type]._icon);
            _icon.SetNativeSize();
        }
        public void hide()
        {
            _root.gameObject.SetActive(false);
        }
    }
}
