using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Race
{
    /// <summary>
    /// The shop strip on the main view: six ProductItems (the three offers twice, so the strip can
    /// wrap round) side by side under "Product/Mask/ScrollView", one item width apart. An item's v
    /// is its place in item widths from the centre slot (v = 0, x = 0). Dragging moves every item;
    /// on release the strip snaps so an item sits in the centre, playing out in Update. Items
    /// that leave one end are moved to the other. Clicks on an item act only while the strip is
    /// still (_isResponse). The owner calls Update and LateUpdate each frame.
    /// </summary>
    public class ProductScrollView
    {
        private const int ITEM_COUNT = 6;
        /// <summary>
        /// Snap speed in item widths per second.
        /// </summary>
        private const float ANIM_SPEED = 4f;

        public MainView _mainView;
        public Transform _scrollView;
        public bool _isResponse = true;
        private List<ProductItem> _items = new List<ProductItem>();
        private float _width = 1f;
        private Vector2 _startPoint;
        private Vector2 _addVect;
        private bool _anim;
        private float _addV;
        private float _vk;
        private float _vTotal;

        public ProductScrollView(MainView owner)
        {
            _mainView = owner;
            _scrollView = owner._viewObj.Find("Product");
            for (int i = 0; i < ITEM_COUNT; i++)
            {
                ProductItem item = new ProductItem(this, i);
                if (i == 0)
                {
                    _width = Mathf.Max(1f, item._rectTrans.sizeDelta.x);
                }
                _items.Add(item);
                item.drag(i);
            }
            wrap();
        }

        public float GetPosition(float v)
        {
            return v * _width;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _startPoint = eventData.position;
            _addVect = Vector2.zero;
            _anim = false;
            _isResponse = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _addVect = eventData.position - _startPoint;
            moveAll(eventData.delta.x / _width);
        }

        /// <summary>
        /// Moves on, in the direction of the drag, until the item nearest the centre sits on a slot.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            float v = nearestToCentre().v;
            float k = _addVect.x >= 0f ? Mathf.CeilToInt(v) - v : Mathf.FloorToInt(v) - v;
            _addVect = Vector2.zero;
            animToEnd(k);
        }

        /// <summary>
        /// A tap on an item beside the centre brings it to the centre.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (_addVect.sqrMagnitude > 1f || eventData.pointerPressRaycast.gameObject == null)
            {
                return;
            }
            Transform hit = eventData.pointerPressRaycast.gameObject.transform;
            for (int i = 0; i < _items.Count; i++)
            {
                if (hit == _items[i]._viewObj || hit.parent == _items[i]._viewObj)
                {
                    animToEnd(-_items[i].v);
                    return;
                }
            }
        }

        public void Update()
        {
            if (!_anim)
            {
                return;
            }
            float step = Time.deltaTime * ANIM_SPEED * _vk;
            if ((_vk > 0f && _vTotal + step >= _addV) || (_vk < 0f && _vTotal + step <= _addV))
            {
                step = _addV - _vTotal;
                _anim = false;
                _isResponse = true;
            }
            _vTotal += step;
            moveAll(step);
        }

        /// <summary>
        /// Draws the item nearest the centre on top.
        /// </summary>
        public void LateUpdate()
        {
            RectTransform top = nearestToCentre()._rectTrans;
            top.SetSiblingIndex(top.parent.childCount - 1);
        }

        /// <summary>
        /// Redraws the claim markers of the week and month cards.
        /// </summary>
        public void refreshItem()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].isShowReceiveIcon();
            }
        }

        private void animToEnd(float k)
        {
            if (Mathf.Abs(k) < 0.0001f)
            {
                _anim = false;
                _isResponse = true;
                return;
            }
            _addV = k;
            _vk = k > 0f ? 1f : -1f;
            _vTotal = 0f;
            _anim = true;
            _isResponse = false;
        }

        private void moveAll(float dv)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].drag(dv);
            }
            wrap();
        }

        /// <summary>
        /// Keeps every v in [-count/2, count/2), moving an item that leaves one end to the other.
        /// </summary>
        private void wrap()
        {
            float half = ITEM_COUNT / 2f;
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].v >= half)
                {
                    _items[i].drag(-ITEM_COUNT);
                }
                else if (_items[i].v < -half)
                {
                    _items[i].drag(ITEM_COUNT);
                }
            }
        }

        private ProductItem nearestToCentre()
        {
            ProductItem best = _items[0];
            for (int i = 1; i < _items.Count; i++)
            {
                if (Mathf.Abs(_items[i].v) < Mathf.Abs(best.v))
                {
                    best = _items[i];
                }
            }
            return best;
        }
    }
}
