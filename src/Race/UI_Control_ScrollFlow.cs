/*
 * Drives a horizontal car-card carousel in which each card keeps a normalized position v. Curves
 * map v to x offset, alpha and scale. The constructor gathers the owned mounts and the curves, and
 * Refresh builds one card per mount. Drag events shift every card's v together, and Check wraps
 * cards that leave one end onto the other, so Items stays in ascending v order. On release or tap,
 * AnimToEnd sets a snap offset that Update plays out frame by frame before raising MoveEnd with
 * the centred card. Update and LateUpdate must be called each frame by the owner because the class
 * is not a MonoBehaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Race {

  /// <summary>
  /// A single carousel card: a pooled CarItem instance whose place, fade and size all follow its v
  /// value.
  /// </summary>
  public class ScrollerFollowItem {
    private CarItemList parent = null;
    [HideInInspector]
    public RectTransform rect = null;
    public Image img = null;
    /// <summary>
    /// The card's normalized position along the carousel; 0.5 is the centre that taps snap to.
    /// </summary>
    public float v = 0f;
    private Vector3 p;
    private Vector3 s;
    /// <summary>
    /// The scale applied at the last Drag, which LateUpdate uses to order drawing.
    /// </summary>
    public float sv;
    private Color color;
    public Transform _itemPrefab = null;

    /// <summary>
    /// Takes the card from the pool and routes its drag and click events to the parent carousel, so
    /// dragging any card moves the whole list. It keeps the bg image's starting colour so only
    /// alpha changes later. The parent must already have its curves set.
    /// </summary>
    public void Init(CarItemList _parent) {
      _itemPrefab = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Garage/CarItem").transform;
      this.rect = _itemPrefab.GetComponent<RectTransform>();
      this.img = _itemPrefab.Find("bg").GetComponent<Image>();
      this.parent = _parent;
      this.color = this.img.color;
      UIHelper.bindEvent(_itemPrefab.gameObject, EventTriggerType.BeginDrag, _parent.OnBeginDrag);
      UIHelper.bindEvent(_itemPrefab.gameObject, EventTriggerType.Drag, _parent.OnDrag);
      UIHelper.bindEvent(_itemPrefab.gameObject, EventTriggerType.EndDrag, _parent.OnEndDrag);
      UIHelper.bindEvent(_itemPrefab.gameObject, EventTriggerType.PointerClick, _parent.OnPointerClick);
      UIHelper.setParent(_itemPrefab.transform, _parent._scrollView);
    }

    /// <summary>
    /// Shifts v by a relative amount, then re-evaluates x, alpha and uniform x/y scale from the
    /// parent's curves; y position and z scale are left as they are.
    /// </summary>
    public void Drag(float value) {
      this.v += value;
      this.p = this.rect.localPosition;
      this.p.x = this.parent.GetPosition(this.v);
      this.rect.localPosition = this.p;
      this.color.a = this.parent.GetApa(this.v);
      this.img.color = this.color;
      this.sv = this.parent.GetScale(this.v);
      this.s.x = this.sv;
      this.s.y = this.sv;
      this.s.z = 1f;
      this.rect.localScale = this.s;
    }

  }

  public partial class CarItemList {

    /// <summary>
    /// Pixels per unit of v: a 100-pixel drag moves every card by 0.1, and PositionCurve output is
    /// scaled by this to get x.
    /// </summary>
    public float Width = 1000;

    public float MaxScale = 1;

    public float StartValue = 0.1f;

    /// <summary>
    /// Spacing in v between neighbouring cards; card i starts at 0.1 + 0.3 × i, giving 0.1, 0.4,
    /// 0.7 and so on.
    /// </summary>
    public float AddValue = 0.3f;

    public float VMin = 0.01f;

    public float VMax = 1.0f;

    public RectTransform Rect;

    public List<GarageCarItem> Items;
    private List<GarageCarItem> GotoFirstItems = new List<GarageCarItem>();
    private List<GarageCarItem> GotoLaserItems = new List<GarageCarItem>();
    private List<GarageCarItem> SortValues = new List<GarageCarItem>();
    public AnimationCurve PositionCurve;

    public AnimationCurve ScaleCurve;

    public AnimationCurve ApaCurve;

    private Vector2 start_point;
    private Vector2 add_vect;

    public float _anim_speed = 1;
    public bool _anim = false;
    float v = 0;
    private List<MountData> _mountList;
    public GarageView _garageView;
    public Transform _scrollView;
    /// <summary>
    /// Finds the CarList container, copies the player's mount records into a list, and reads the
    /// curves from the ICurve in a pooled Drag prefab.
    /// </summary>
    public CarItemList(GarageView view) {
      _scrollView = view._viewObj.Find("CarList");
      this.Rect = _scrollView.GetComponent<RectTransform>();
      Items = new List<GarageCarItem>();
      _garageView = view;
      _mountList = new List<MountData>(Singleton<DaoManager>.Instance._mountDao._playerls.Values);
      var dragObj = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Garage/Drag");
      var curve = dragObj.GetComponentInChildren<ICurve>();

      this.PositionCurve = curve.returnPositionCurve();
      this.ScaleCurve = curve.returnScaleCurve();
      this.ApaCurve = curve.returnApaCurve();
      init();

    }

    /// <summary>
    /// Creates one card per mount in v order. It also fixes VMax, the upper bound past which Check
    /// wraps cards back to the front.
    /// </summary>
    public void Refresh() {
      for (int i = 0; i < _mountList.Count; i++) {
        GarageCarItem Item = new GarageCarItem(this, _mountList[i]);
        Items.Add(Item);
        Item._index = i;
        Item.drag(StartValue + i * AddValue);
        // Each card with v below 0.55 overwrites Current, so with cards at 0.1, 0.4 and 0.7 the
        // card at 0.4 is kept.
        if (Item.v - 0.5f < 0.05f) {
          Current = Items[i];
        }
      }
      // Counts every child of the container; below five, VMax stays at 0.1 + 4 × 0.3 = 1.3, and
      // with six it is 0.1 + 5 × 0.3 = 1.6.
      if (_scrollView.childCount < 5) {
        VMax = StartValue + 4 * AddValue;
      } else {
        VMax = StartValue + (_scrollView.childCount - 1) * AddValue;
      }
      if (_moveEnd != null) {
        _moveEnd(Current);
      }
    }
    public GarageCarItem Current = null;
    #region EventService
    /// <summary>
    /// Backing delegate for MoveEnd, guarded by lock on add and remove, and called with Current
    /// after Refresh and after each snap animation.
    /// </summary>
    private StageScrollView.CallBack<GarageCarItem> _moveEnd;
    public event StageScrollView.CallBack<GarageCarItem> MoveEnd {
      add {
        lock (this) {
          _moveEnd += value;
        }
      }
      remove {
        lock (this) {
          _moveEnd -= value;
        }
      }
    }
    #endregion

    /// <summary>
    /// Resetting the total offset and stopping any running snap lets a new drag take over
    /// mid-animation.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
      start_point = eventData.position;
      add_vect = Vector3.zero;
      _anim = false;
    }

    public void OnDrag(PointerEventData eventData) {
      add_vect = eventData.position - start_point;
      // Uses this frame's pointer delta, not the total offset, so every card moves by the
      // incremental distance.
      v = eventData.delta.x * 1f / Width;
      int j = 0;
      for (j = 0; j < Items.Count; j++) {
        Items[j].drag(v);
      }
      Check(v);
    }

    /// <summary>
    /// Wraps cards round the ends after a move whose sign is given. On a leftward move, cards below
    /// VMin − AddValue / 2 (−0.14 with defaults) are given v = last card's v + AddValue and moved
    /// to the end. On a rightward move, cards at or above VMax are given v = first card's v −
    /// AddValue and moved to the front, so Items stays in ascending v order.
    /// </summary>
    public void Check(float _v) {
      int i = 0;
      if (_v < 0f) {
        for (i = 0; i < Items.Count; i++) {
          if (Items[i].v < VMin - AddValue / 2) {
            GotoLaserItems.Add(Items[i]);
          }

        }
        if (GotoLaserItems.Count > 0) {
          for (int j = 0; j < GotoLaserItems.Count; j++) {
            GotoLaserItems[j].v = Items[Items.Count - 1].v + AddValue;
            Items.Remove(GotoLaserItems[j]);
            Items.Add(GotoLaserItems[j]);
          }
          GotoLaserItems.Clear();
        }
      } else if (_v > 0f) {
        for (i = Items.Count - 1; i > 0; i--) {
          if (Items[i].v >= VMax) {
            GotoFirstItems.Add(Items[i]);
          }
        }
        if (GotoFirstItems.Count > 0) {
          for (int j = 0; j < GotoFirstItems.Count; j++) {
            GotoFirstItems[j].v = Items[0].v - AddValue;
            Items.Remove(GotoFirstItems[j]);
            Items.Insert(0, GotoFirstItems[j]);
          }
          GotoFirstItems.Clear();
        }
      }
    }

    /// <summary>
    /// Snaps so that the first card with v ≥ VMin lands on VMin plus a multiple of AddValue. With v
    /// = 0.25 the remainder is 0.24: a rightward drag gives k = 0.06 (v becomes 0.31), and a
    /// leftward drag gives k = −0.24 (v becomes 0.01). If no card qualifies, k stays 0 and nothing
    /// animates.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData) {
      float k = 0;
      for (int i = 0; i < Items.Count; i++) {
        if (Items[i].v >= VMin) {
          float _v1 = (Items[i].v - VMin) % AddValue;
          if (add_vect.x >= 0f) {
            k = AddValue - _v1;
          } else {
            k = _v1 * -1;
          }
          break;
        }
      }
      add_vect = Vector3.zero;
      AnimToEnd(k);
    }

    public void OnPointerClick(PointerEventData eventData) {
      Debug.Log("OnPointerClick:" + eventData.pointerPressRaycast.gameObject);
      // A press that moved at most one pixel counts as a tap, and the tapped card is animated so
      // that its v reaches 0.5.
      if (add_vect.sqrMagnitude <= 1) {
        Debug.Log("============OnPointerClickOK============");
        GarageCarItem item = null;
        Transform pressed = eventData.pointerPressRaycast.gameObject.transform;
        for (int i = 0; i < Items.Count && item == null; i++) {
          if (pressed.IsChildOf(Items[i]._itemPrefab)) {
            item = Items[i];
          }
        }
        if (item != null) {
          float _v1 = item.v;
          _v1 = 0.5f - _v1;
          AnimToEnd(_v1);
        }
      }
    }

    public float GetApa(float v) {
      return ApaCurve.Evaluate(v);
    }
    public float GetPosition(float v) {
      return PositionCurve.Evaluate(v) * Width;
    }

    public float GetScale(float v) {
      return ScaleCurve.Evaluate(v) * MaxScale;
    }

    /// <summary>
    /// Redoes draw order every frame. Cards with v from 0.1 to 0.9 are insertion-sorted by scale in
    /// ascending order, with ties placed after earlier entries, and their sibling indices are set
    /// to match, so larger cards render on top. Cards outside that range keep their sibling index.
    /// </summary>
    public void LateUpdate() {
      for (int i = 0; i < Items.Count; i++) {
        if (Items[i].v >= 0.1f && Items[i].v <= 0.9f) {
          index = 0;
          for (int j = 0; j < SortValues.Count; j++) {
            if (Items[i].sv >= SortValues[j].sv) {
              index = j + 1;
            }
          }
          SortValues.Insert(index, Items[i]);
        }
      }
      for (int i = 0; i < SortValues.Count; i++) {
        SortValues[i].rect.SetSiblingIndex(i);
      }
      SortValues.Clear();
    }

    /// <summary>
    /// Moves one card to the back of the carousel the same way Check does on a leftward move.
    /// </summary>
    public void ToLaster(GarageCarItem item) {
      item.v = Items[Items.Count - 1].v + AddValue;
      Items.Remove(item);
      Items.Add(item);
    }

    /// <summary>
    /// Starts a snap of total offset k in the sign's direction; a zero offset starts nothing and
    /// raises no MoveEnd.
    /// </summary>
    public void AnimToEnd(float k) {
      AddV = k;
      if (AddV > 0) {
        Vk = 1;
      } else if (AddV < 0) {
        Vk = -1;
      } else {
        return;
      }
      Vtotal = 0f;
      _anim = true;
    }

    int index;
    float AddV = 0, Vk, CurrentV, Vtotal = 0, VT;
    float _v1;
    float _v2;
    float start_time = 0;
    float running_time = 0;
    /// <summary>
    /// Advances a running snap by deltaTime × _anim_speed in the chosen direction, then wraps
    /// cards, updates Current and raises MoveEnd on the final frame.
    /// </summary>
    public void Update() {
      if (_anim) {
        CurrentV = Time.deltaTime * _anim_speed * Vk;
        VT = Vtotal + CurrentV;
        // The last step is clamped to what remains: with a target of 0.06 and about 0.0167 per
        // frame at 60 fps, the fourth step would reach 0.0667, so it moves only 0.01.
        if (Vk > 0 && VT >= AddV) {
          _anim = false;
          CurrentV = AddV - Vtotal;
        }
        if (Vk < 0 && VT <= AddV) {
          _anim = false;
          CurrentV = AddV - Vtotal;
        }
        for (int i = 0; i < Items.Count; i++) {
          Items[i].drag(CurrentV);
          if (Items[i].v - 0.5f < 0.05f) {
            Current = Items[i];
          }
        }
        Check(CurrentV);
        Vtotal = VT;
        if ((_anim == false)) {
          if (_moveEnd != null) {
            _moveEnd(Current);
          }
        }
      }
    }
  }
}
