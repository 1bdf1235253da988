/*
 * Fills a license view's condition, reward and required-grade texts for one license grade. init
 * must run once with the owning view before refreshData. refreshData reads the license table and
 * shows the required-grade line only while the player may not yet challenge that grade.
 */
using UnityEngine.UI;

namespace Race {
    public class LicenseInfoView {
        private Text _passCondition;	//晋级条件
        private Text _passReward;		//晋级奖励
        private Text _curUserGrade;		//当前执照，需要达到的等级
        private LicenseView _licenseView;
        private LicenseData _licenseData;
        private int _licenseGrade;
        //判断当前执照数据，查看等级是否可以挑战！

        public LicenseInfoView() {
        }

        /// <summary>
        /// Paths are relative to the owner's _viewObj, so the owner must already have bound its
        /// prefab.
        /// </summary>
        public void init(LicenseView licenseView) {
            _licenseView = licenseView;
            _passCondition = _licenseView._viewObj.Find("Bottom/PassAbout/Condition/About").GetComponent<Text>();
            _passReward = _licenseView._viewObj.Find("Bottom/PassAbout/Reward/About").GetComponent<Text>();
            _curUserGrade = _licenseView._viewObj.Find("Top/Bg/CurrentUserGrade").GetComponent<Text>();
        }

        /// <summary>
        /// The grade is cast to byte for the table key, and a grade not in _licenseMap throws
        /// KeyNotFoundException. Common text entry 3 is a format string filled with the grade's
        /// _challegeNeedLevel.
        /// </summary>
        public void refreshData(int licenseGrade) {
            _licenseGrade = licenseGrade;
            _licenseData = Singleton<DaoManager>.Instance._licenseDao._licenseMap[(byte)_licenseGrade];
            _passCondition.text = System.Convert.ToString(_licenseData._passCondition);
            _passReward.text = System.Convert.ToString(_licenseData._passAward);
            if (!Singleton<BusinessManager>.Instance._roleBiz.isCanChallengeByLevel((byte)_licenseGrade)) {
                _curUserGrade.gameObject.SetActive(true);
                _curUserGrade.text = string.Format(Singleton<DaoManager>.Instance._commonDao._commonDic[3], Singleton<DaoManager>.Instance._licenseDao._licenseMap[(byte)_licenseGrade]._challegeNeedLevel);
            }
            else {
                _curUserGrade.gameObject.SetActive(false);
            }
        }
    }
}
