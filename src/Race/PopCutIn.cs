/*
 * Shows queued attack cut-ins and a separate one-shot tip animation for the race scene. onReceive
 * enqueues AttackInfo entries on event 32901, and onUpdate drains them one at a time: each entry
 * stays on screen for CD seconds, then everything is hidden and the next entry is dequeued. Event
 * 32902 instead plays the "Info" animator at once with a sprite chosen by item id. Sprites come
 * from two lazily filled caches: per-id tip sprites loaded from the prefab pool, and item icons
 * loaded as a batch from one atlas. init must run before any update, because every lookup goes
 * through the bound _viewObj.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.UI;
namespace Race
{
    public class PopCutIn : PopUpBaseView
    {
        /// <summary>
        /// FIFO of pending cut-ins. onReceive adds entries, and playAnimation removes only one each
        /// time the display slot frees up, so bursts of attacks are shown in arrival order rather
        /// than overwriting each other.
        /// </summary>
        Queue<AttackInfo> _attackInfoMap = new Queue<AttackInfo>();
        /// <summary>
        /// Filled with keys 0, 1 and 2 by initTransform. AttackInfo._cry is used directly as a key,
        /// so a value outside 0–2 makes the dictionary indexer throw KeyNotFoundException. _laugh
        /// below follows the same rule.
        /// </summary>
        Dictionary<int, Animator> _cry = new Dictionary<int, Animator>();
        Dictionary<int, Animator> _laugh = new Dictionary<int, Animator>();
        public GameObject _top;
        public Text _cryName;
        public Text _laughName;
        public Image _itemIcon;
        const float CD = 2.0f;
        /// <summary>
        /// Seconds left for the cut-in on screen; a negative value means idle. Starting at 0 means
        /// the first update pushes it below zero, which calls closeAll and hides every child before
        /// anything plays.
        /// </summary>
        public float _timer = 0.0f;
        public Animator _ani;
        public Image _aniImage;
        /// <summary>
        /// Caches the result of loadSprite per id, including null results, so an unmapped id is
        /// looked up only once.
        /// </summary>
        public Dictionary<int, Sprite> _tipMap = new Dictionary<int, Sprite>();
        Dictionary<int, string> _itemIconDict;//道具icon资源放到一个图集里，这个字典存放对应的名字
        /// <summary>
        /// Maps atlas file names from _itemIconDict to loaded sprites; it is replaced wholesale by
        /// initItemSprites on first icon lookup.
        /// </summary>
        Dictionary<string, Sprite> _itemSpriteDic = new Dictionary<string, Sprite>();
        /// <summary>
        /// Names collected from _itemIconDict and passed to the atlas loader in one call.
        /// </summary>
        List<string> _textureNamesList = new List<string>();      

        public PopCutIn()
        { 
        }
        public override void init()
        {
            base.init();
            // Must run before initTransform, since every Find below searches under the bound
            // _viewObj.
            bindTarget("UI/Prefab/RaceScene/CutIn/CutIn");

            initTransform();
        }

        private void initTransform()
        {
            for (int i = 0; i < 3; i++)
            {
                _cry.Add(i, _viewObj.Find("Cry" + i).GetComponent<Animator>());
                _laugh.Add(i, _viewObj.Find("Laugh" + i).GetComponent<Animator>());
            }
            _top = _viewObj.Find("Top").gameObject;
            _itemIcon = _viewObj.Find("Top/Item").GetComponent<Image>();
            _cryName = _viewObj.Find("Top/CryName").GetComponent<Text>();
            _laughName = _viewObj.Find("Top/LaughName").GetComponent<Text>();
            _ani = _viewObj.Find("Info").GetComponent<Animator>();
            _aniImage = _viewObj.Find("Info/Image").GetComponent<Image>();
        }

        public override void onUpdate()
        {
            base.onUpdate();

            updateAttackInfo(Time.deltaTime);
        }

        /// <summary>
        /// Example with dt = 0.016: a timer of 0.01 becomes -0.006, so closeAll hides the cut-in,
        /// and if the queue is not empty the next entry plays in the same call and resets the timer
        /// to 2.0. While the timer is still non-negative, the early return keeps queued entries
        /// waiting.
        /// </summary>
        void updateAttackInfo(float dt)
        {
            if (_timer >= 0)
            {
                _timer -= dt;
                if (_timer < 0)
                {
                    closeAll();
                }
            }
            if (_timer >= 0)
            {
                return;
            }
            if (_attackInfoMap.Count > 0)
            {
                playAnimation();
            }
        }

        /// <summary>
        /// Requires a non-empty queue, because Dequeue throws on an empty one; updateAttackInfo
        /// checks Count before calling. closeAll runs first so that only this entry's pair of
        /// animators stays visible.
        /// </summary>
        public void playAnimation()
        {
            closeAll();

            _top.gameObject.SetActive(true);

            AttackInfo info = _attackInfoMap.Dequeue();
            _cry[info._cry].gameObject.SetActive(true);
            _laugh[info._laugh].gameObject.SetActive(true);
            _itemIcon.sprite = getItemSprite(info._itemId);
            _cryName.text = info._cryName;
            _laughName.text = info._laughName;
            _timer = CD;
        }

        public void ani(int id)
        {
            _aniImage.sprite = getSprite(id);

            if (!_ani.gameObject.activeSelf)
            {
                _ani.gameObject.SetActive(true);
            }
            // Normalized time 0 on layer 0 restarts the clip from its start even if it is already
            // playing, so back-to-back tips each replay fully.
            _ani.Play("Ani_UI_CUTIN", 0, 0);
        }

        public Sprite getSprite(int itemId)
        {
            if (!_tipMap.ContainsKey(itemId))
            {
                _tipMap.Add(itemId, loadSprite(itemId));
            }
            return _tipMap[itemId];
        }
        /// <summary>
        /// Maps several ids to a shared sprite path, for example both 5 and 53 give the same
        /// sprite. Any id not listed, such as 2, returns null, and getSprite caches that null.
        /// </summary>
        public Sprite loadSprite(int itemId)
        {
            Sprite sprite = null;
            if (itemId == 5 || itemId == 53)
            {
                sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/RaceScene/RaceUI/biSai_jinGu");
            }else if (itemId == 3 || itemId == 7 || itemId == 51 || itemId == 55) {
                sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/RaceScene/RaceUI/biSai_beiJi");
            }else if (itemId == 8 || itemId == 50) {
                sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/RaceScene/RaceUI/biSai_shiKong");
            }else if (itemId == 9) {
                sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/RaceScene/RaceUI/biSai_jianSu");
            }else if (itemId == 4 || itemId == 6) {
                sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/RaceScene/RaceUI/biSai_fangYu");
            }
            else if (itemId == -10)
            {
                sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/RaceScene/RaceUI/biSai_mingZhong");
            }
            return sprite;
        }

        /// <summary>
        /// Hides all six animator objects and the Top panel, but leaves the Info animator used by
        /// ani untouched.
        /// </summary>
        void closeAll()
        {
            foreach (var i in _cry)
            {
                i.Value.gameObject.SetActive(false);
            }
            foreach (var i in _laugh)
            {
                i.Value.gameObject.SetActive(false);
            }

            _top.SetActive(false);
        }
        public override void onReceive(ViewEvent e)
        {
            switch (e._eventType)
            {
                // Payload is an AttackInfo, which is queued rather than shown at once so that an
                // active cut-in finishes its CD first.
                case 32901:
                    AttackInfo info = (AttackInfo)e._bundleData.GetObject();
                    _attackInfoMap.Enqueue(info);
                    break;
                case 32902:
                    // Convert.ToInt32 accepts any boxed numeric type, or a numeric string, as the
                    // payload.
                    int itemId = System.Convert.ToInt32(e._bundleData.GetObject());
                    ani(itemId);
                    break;
            }

            base.onReceive(e);
        }
        //返回icon图片
        public Sprite getItemSprite(int id)
        {
            // Lazy initialisation: initItemSprites both creates _itemIconDict and returns the
            // sprite map, so this branch runs only on the first call.
            if (_itemIconDict == null)
            {
                _itemSpriteDic = initItemSprites();
            }

            Sprite s;
            string name = string.Empty;
            // TryGetValue leaves name null when the id is absent (any id outside 2–11), which the
            // following check turns into a null sprite.
            _itemIconDict.TryGetValue(id, out name);
            if (name != string.Empty && name != null)
            {
                // Assumes the atlas loader returned an entry for every name in _itemIconDict;
                // otherwise this indexer throws.
                s = _itemSpriteDic[_itemIconDict[id]];
            }
            else
            {
                s = null;
            }
            return s;
        }
        //对应道具id和icon资源名
        Dictionary<string, Sprite> initItemSprites()
        {

            if (_itemIconDict == null)
            {
                _itemIconDict = new Dictionary<int, string>();
                _itemIconDict.Add(2, "icon_danQi.png");
                _itemIconDict.Add(3, "icon_paoDan.png");
                _itemIconDict.Add(4, "icon_huDun.png");
                _itemIconDict.Add(5, "icon_jinGu.png");
                _itemIconDict.Add(6, "icon_bihu.png");
                _itemIconDict.Add(7, "icon_diLei.png");
                _itemIconDict.Add(8, "icon_bingYu.png");
                _itemIconDict.Add(9, "icon_leiDa.png");
                _itemIconDict.Add(10, "icon_box.png");
                _itemIconDict.Add(11, "icon_jiaSuHuDun.png");
            }
            // Collects all ten file names so the atlas is loaded with a single call.
            foreach (KeyValuePair<int, string> pair in _itemIconDict)
            {
                _textureNamesList.Add(pair.Value);
            }
            return Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _textureNamesList);
        }
    }

    /// <summary>
    /// Payload of one cut-in. _cry and _laugh pick animator slots 0–2, the names fill the Top
    /// labels, and _itemId picks the icon through getItemSprite.
    /// </summary>
    public class AttackInfo
    {
        public int _cry;
        public string _cryName;
        public int _laugh;
        public string _laughName;
        public int _itemId;
    }
}
