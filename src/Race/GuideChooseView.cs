/*
 * Popup that asks the player to pick one of two tutorial levels before confirming. Each level has
 * two buttons, and either of them calls changeState with the same level constant. changeState
 * stores the choice in _type, marks that option, swaps the tip text and clears the confirm image's
 * material. Confirm ignores presses until a choice is stored; after that it passes _type to the
 * guide business object and closes the popup.
 */
namespace Race {
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class GuideChooseView : PopUpBaseView {
        public const string _lowText = "从来没有玩过赛车类型的游戏，从最简单的教学开始进行";
        public const string _hightText = "玩过赛车类型的游戏，了解大概规则，进行简化的教学";
        public Button _low;
        public Button _low1;
        public Button _hight;
        public Button _hight1;
        public GameObject _lowLight;
        public GameObject _hightLight;
        public Button _affirm;
        public Image _affirmImage;
        public Text _text;
        public GameObject _lowChooseMark;
        public GameObject _highChooseMark;
        /// <summary>
        /// Chosen level; 0 means nothing has been picked yet, and confirm treats that as not ready.
        /// </summary>
        public int _type;

        public override void init() {
            base.init();
            // initTransform finds everything under _viewObj, and bindEvent needs the buttons it
            // finds, so these three calls must keep this order.
            this.bindTarget("UI/Prefab/MainScene/GuideChoose");
            this.initTransform();
            this.bindEvent();
        }

        public void initTransform() {
            // Group "Info/1" is the low level and "Info/2" the high level; each group has a
            // CellBtn and a CellBtn1, and both select the same level.
            this._low = this._viewObj.Find("Info/1/CellBtn").GetComponent<Button>();
            this._low1 = this._viewObj.Find("Info/1/CellBtn1").GetComponent<Button>();
            this._hight = this._viewObj.Find("Info/2/CellBtn").GetComponent<Button>();
            this._hight1 = this._viewObj.Find("Info/2/CellBtn1").GetComponent<Button>();
            this._affirm = this._viewObj.Find("Btn/Btn").GetComponent<Button>();
            this._affirmImage = this._viewObj.Find("Btn/Btn").GetComponent<Image>();
            this._text = this._viewObj.Find("Info/Tip").GetComponent<Text>();
            this._lowLight = this._viewObj.Find("Info/Tip").gameObject;
            this._hightLight = this._viewObj.Find("Info/Tip").gameObject;
            this._lowChooseMark = this._viewObj.Find("Info/1/ChooseMark").gameObject;
            this._highChooseMark = this._viewObj.Find("Info/2/ChooseMark").gameObject;
        }

        public void bindEvent() {
            UIHelper.addListener(this._low, delegate {
                this.changeState(GuideEnity.LOWGUIDE);
            });
            UIHelper.addListener(this._low1, delegate {
                this.changeState(GuideEnity.LOWGUIDE);
            });
            UIHelper.addListener(this._hight, delegate {
                this.changeState(GuideEnity.HIGHGUIDE);
            });
            UIHelper.addListener(this._hight1, delegate {
                this.changeState(GuideEnity.HIGHGUIDE);
            });

            UIHelper.addListener(this._affirm, this.confirm);
        }

        public void changeState(int i) {
            this._type = i;
            // A null material makes the Image fall back to the default UI material, so the confirm
            // button loses its starting material once any choice is made.
            this._affirmImage.material = null;
            if (i == GuideEnity.LOWGUIDE) {
                this._highChooseMark.SetActive(false);
                this._lowChooseMark.SetActive(true);
                this._text.text = GuideChooseView._lowText;
                // Only the chosen group's CellBtn1 stays active; the other group's CellBtn1 is
                // hidden.
                this._hight1.transform.gameObject.SetActive(false);
                this._low1.transform.gameObject.SetActive(true);
                this._hightLight.SetActive(false);
                this._lowLight.SetActive(true);
            }
            else if (i == GuideEnity.HIGHGUIDE) {
                this._highChooseMark.SetActive(true);
                this._lowChooseMark.SetActive(false);
                this._hight1.transform.gameObject.SetActive(true);
                this._low1.transform.gameObject.SetActive(false);
                this._text.text = GuideChooseView._hightText;
                this._lowLight.SetActive(false);
                this._hightLight.SetActive(true);
            }
        }

        public void confirm() {
            // A zero _type means changeState never ran, so the press is ignored and the popup
            // stays open.
            if (this._type != 0) {
                Singleton<BusinessManager>.Instance._guideBiz.initGuideType(this._type);
                this.close();
            }
        }
    }
}
