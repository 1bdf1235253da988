/*
 * Drives the tutorial overlay. The constructor takes the overlay prefab from the pool, parents it
 * under the Guide node of the 2D UI root and caches its child widgets. The show and set methods
 * then place masks, the finger, the tip animation and two dialogue panels. Every text-showing
 * method passes its string to setTypewriter, which breaks it into per-character entries and starts
 * a real-time clock. The owner must call update each frame to reveal those entries with a typing
 * sound, and a tap on the TypeWrite image runs click to show everything at once. Both paths end in
 * closeType, which clears _curText so that update stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Race
{
    public class GuideView  
    {
        private GameObject _guide;
        private Text _tipText;
        private Button _guideBtn;
        private Button _guideTopBtn;
        /// <summary>
        /// This is the same Btn object that _guideBtn sits on, so showMask's gray flag and
        /// bindEvent both switch one object on and off.
        /// </summary>
        private GameObject _guideMask;
        private GameObject _dialogue;
        //对话内容
        private RectTransform _preson;
        private RectTransform _dialogueBG;
        private Text _dialogueText;

        private RectTransform _finger;

        private GameObject _hardDialogueObj;
        private Text _hardDialogueText;
        private RectTransform _hardPreson;
        private RectTransform _hardDialogueBG;
        private GameObject _textObj;
        private Animator _ani;

        //文字逐个设置
        public List<string> _curList;
        /// <summary>
        /// The Text being typed also works as the running flag: update does work only while it is
        /// non-null, and closeType clears it.
        /// </summary>
        public Text _curText;
        /// <summary>
        /// Seconds per _curList entry; at 0.05, a ten-entry string finishes in half a second.
        /// </summary>
        public float _speed = 0.05f;
        public StringBuilder builder = new StringBuilder();
        public Image _finishImage;
        public Button _finishBtn;
        public float _timer = 0;
        public float lastTime = 0;
        /// <summary>
        /// Entry count at the last typing sound; update plays the next sound only once the count
        /// has moved at least two past it.
        /// </summary>
        public int lastPlaySound = 0;

        public GuideView()
        {
            _guide = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/Common/GuideView");
            UIHelper.setParent(_guide.GetComponent<RectTransform>(), ViewManager.Instance._UIRoot2D.Find("Guide"));
            _tipText = _guide.transform.Find("Info").GetComponent<Text>();
            _guideBtn = _guide.transform.Find("Btn").GetComponent<Button>();
            _guideTopBtn = _guide.transform.Find("BtnTop").GetComponent<Button>();
            _guideMask = _guide.transform.Find("Btn").gameObject;
            _dialogue = _guide.transform.Find("Dialogue").gameObject;
            _dialogueText = _guide.transform.Find("Dialogue/Text").GetComponent<Text>();
            _finger = _guide.transform.Find("Finger").GetComponent<RectTransform>();
            _hardDialogueObj = _guide.transform.Find("HardDialogue").gameObject;
            _hardDialogueText = _guide.transform.Find("HardDialogue/Text").GetComponent<Text>();
            _preson = _guide.transform.Find("Dialogue/Preson").GetComponent<RectTransform>();
            _dialogueBG = _guide.transform.Find("Dialogue/BG").GetComponent<RectTransform>();
            _hardPreson = _guide.transform.Find("HardDialogue/Preson").GetComponent<RectTransform>();
            _hardDialogueBG = _guide.transform.Find("HardDialogue/BG").GetComponent<RectTransform>();
            _textObj = _guide.transform.Find("Dialogue/Down").gameObject;
            _ani = _guide.transform.Find("TipAni").GetComponent<Animator>();
            _finishBtn = _guide.transform.Find("TypeWrite").GetComponent<Button>();
            _finishImage = _guide.transform.Find("TypeWrite").GetComponent<Image>();

            // Taps on the TypeWrite image finish the current text; setTypewriter and closeType
            // switch its raycast on and off so that it catches taps while typing.
            _finishBtn.onClick.AddListener(click);
        }

        public void bindEvent(UnityEngine.Events.UnityAction call)
        {
            _guideBtn.gameObject.SetActive(true);
            _guideBtn.onClick.AddListener(call);
        }
        public void bindTopEvent(UnityEngine.Events.UnityAction call)
        {
            _guideTopBtn.gameObject.SetActive(true);
            UIHelper.addListener(_guideTopBtn, call);
        }

        public void unBindEvent(UnityEngine.Events.UnityAction call)
        {
            _guideBtn.onClick.RemoveListener(call);
        }
        public void unBindTopEvent(UnityEngine.Events.UnityAction call)
        {
            // Clears every listener on the top button, whatever action is passed in.
            _guideTopBtn.onClick.RemoveAllListeners();
        }

        public void setTipInfo(Vector2 pos, string cont)
        {
            _tipText.gameObject.SetActive(true);
            _tipText.GetComponent<RectTransform>().anchoredPosition = pos;
            // Tip text is revealed through the same typewriter as the dialogue panels, replacing
            // any text still being typed.
            setTypewriter(_tipText, cont);
        }

        public void showMask(bool isShow)
        {
            showMask(isShow, true);
        }

        public void showText(bool isShow)
        {
            _textObj.SetActive(isShow);
        }

        public void showMask(bool isShow, bool isMaskGray)
        {
            // SetActive is written only when the state differs, so repeated calls leave the
            // objects untouched.
            if (_guide.activeSelf != isShow)
            {
                _guide.SetActive(isShow);
            }
            if (_guideMask.activeSelf != isMaskGray)
            {
                _guideMask.SetActive(isMaskGray);
            }
        }

        public void closeAll()
        {
            _dialogue.SetActive(false);
            _finger.gameObject.SetActive(false);
            _hardDialogueObj.SetActive(false);
            _guideTopBtn.gameObject.SetActive(false);
            closeType();
            _dialogueText.text = string.Empty;
            _tipText.text = string.Empty;
            _hardDialogueText.text = string.Empty;
        }

        public void playAni(string ani, Vector2 pos)
        {
            // A null or empty name does nothing and leaves any animation that is already showing.
            if (!string.IsNullOrEmpty(ani))
            {
                _ani.gameObject.SetActive(true);
                _ani.GetComponent<RectTransform>().anchoredPosition = pos;
                // Plays from normalized time 0 on layer 0, so calling again with the same name
                // restarts the state.
                _ani.Play(ani, 0, 0f);
            }
        }
        public void hideAni()
        {
            _ani.gameObject.SetActive(false);
        }
        public void showPoint(Vector2 pos,float scale)
        {
            _finger.gameObject.SetActive(true);
            _finger.anchoredPosition = pos;
            D.c("指引坐标:" + pos);
            _finger.localScale = new Vector2(scale,scale);
        }

        public void showHard(Vector2 presonPos, float presonScale, Vector3 presonRoa,
            Vector2 bgPos, float bgScale, Vector2 textPos, string textInfo)
        {
            _hardDialogueObj.SetActive(true);
            //人物设置
            _hardPreson.anchoredPosition = presonPos;
            _hardPreson.localScale = new Vector2(presonScale, presonScale);
            _hardPreson.localRotation = Quaternion.Euler(presonRoa);
            //背景
            _hardDialogueBG.anchoredPosition = bgPos;
            _hardDialogueBG.localScale = new Vector2(bgScale, bgScale);
            //文字
            RectTransform rect = _hardDialogueText.GetComponent<RectTransform>();
            rect.anchoredPosition = textPos;
             // Same steps as setDialogueInfo, applied to the hard dialogue panel.
             setTypewriter(_hardDialogueText, textInfo);
        }
        public void setDialogueInfo(Vector2 presonPos, float presonScale, Vector3 presonRoa, 
            Vector2 bgPos, float bgScale, Vector2 textPos, string textInfo)
        {
            _dialogue.SetActive(true);
            //人物设置
            _preson.anchoredPosition = presonPos;
            _preson.localScale = new Vector2(presonScale, presonScale);
            _preson.localRotation = Quaternion.Euler(presonRoa);
            //背景
            _dialogueBG.anchoredPosition = bgPos;
            _dialogueBG.localScale = new Vector2(bgScale, bgScale);
            //文字
            RectTransform rect = _dialogueText.GetComponent<RectTransform>();
            rect.anchoredPosition = textPos;
            setTypewriter(_dialogueText, textInfo); 
        }

        //打字效果，文字中只能包含<b></b>格式
        public void setTypewriter(Text curText,string cont)
        {
            // Makes the TypeWrite image catch taps, so that click can finish the text early.
            _finishImage.raycastTarget = true;
            List<string> list1=new List<string>();
            List<string> list2 = new List<string>();
            _curText = curText;
            curText.text = string.Empty;
            // Split drops each tagged run and keeps the plain pieces, while Matches collects the
            // tagged runs in the same order; in the source, the i-th plain piece is followed by
            // the i-th tagged run.
            string[] list = Regex.Split(cont, @"<[^<>]+>[^<>]*</[^<>]+>");
            foreach (string cu in list)
            {
                list1.Add(cu);
            }
            MatchCollection mc = Regex.Matches(cont, @"<[^<>]+>[^<>]*</[^<>]+>");
            foreach (var cu in mc)
            {
                list2.Add(cu.ToString());
            }
            _curList = new List<string>();
            // Interleaves the pieces into one entry per visible character and wraps each tagged
            // character in its own opening and closing tag, so every prefix stays well-formed
            // markup; for example, "a<b>xy</b>c" gives a, <b>x</b>, <b>y</b>, c.
            for (int i = 0; i < list1.Count; i++)
            {
                for (int j = 0; j < list1[i].Length;j++)
                {
                    _curList.Add(list1[i][j].ToString());
                }
                if (i < list2.Count)
                {
                    // Group 1 is the opening tag, group 2 the inner text and group 3 the closing
                    // tag.
                    System.Text.RegularExpressions.Match m = Regex.Match(list2[i], @"(<[^<>]+>)([\w\W]+)(<[^<>]+>)");
                    for (int n = 0; n < m.Groups[2].Length;n++)
                    {
                        _curList.Add((m.Groups[1].ToString()) + m.Groups[2].ToString()[n] + m.Groups[3].ToString());
                    }
                }
            }
            // Starting the clock here makes update measure elapsed time from this call.
            lastTime = Time.realtimeSinceStartup;
            lastPlaySound = 0;
        }

        public void click()
        {
            // Builds the full text from every entry and skips the rest of the animation.
            builder.Remove(0, builder.Length);
            for (int i = 0; i < _curList.Count; i++)
            {
                builder.Append(_curList[i]);
            }
            _curText.text = builder.ToString();
            closeType();
        }

        public void update()
        {
            if (_curText != null)
            {
                // Real time is used, so Time.timeScale does not slow the typing.
                _timer = Time.realtimeSinceStartup - lastTime; 
                
                // Ceiling shows an entry as soon as its slot begins; for example, 0.12 s at 0.05
                // gives 2.4, which rounds up to 3 entries. The clamp keeps the index within the
                // list.
                int index = (int)Mathf.CeilToInt(_timer / _speed);
                index = Mathf.Clamp(index, 0, _curList.Count);
                builder.Remove(0, builder.Length);
                for (int i = 0; i < index; i++)
                {
                    builder.Append(_curList[i]);
                }
                _curText.text = builder.ToString();
                // Starting from 0, sounds fire at indexes 2, 4, 6 and so on when frames advance
                // one entry at a time.
                if (index - lastPlaySound > 1)
                {
                    AudioManager.Instance.playOneShot(33);
                    lastPlaySound = index;
                }
               
                // An empty list reaches this on the first update, so typing ends at once.
                if (index == _curList.Count)
                {
                    closeType();
                }
              
            }
        }

        public void closeType()
        {
            // Lets taps fall through to the widgets below once typing is over.
            _finishImage.raycastTarget = false;
            _curText = null;
            _timer = 0;
            lastPlaySound = 0;
            lastTime = 0;
        }
    }

    public class info
    {
        //触发前的
        public List<string> start = new List<string>();
        //触发后的
        public List<string> end = new List<string>();
    }
}
