using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// The garage's car carousel (the scroll flow of UI_Control_ScrollFlow.cs, whose cards are
    /// GarageCarItems): building the cards, following the centred card and the arrow buttons.
    /// </summary>
    public partial class CarItemList
    {
        private GarageCarItem _selectItem;

        /// <summary>
        /// Builds one card per car, shows the price of the cars not owned, and brings the garage's
        /// selected car to the centre. Only then does the centred card start to choose the car.
        /// </summary>
        private void init()
        {
            Refresh();
            GarageCarItem selected = null;
            for (int i = 0; i < Items.Count; i++)
            {
                GarageCarItem item = Items[i];
                item.setItemName(item._index);
                showPrice(item);
                if (item._data._mountID == _garageView._selectCar._carID)
                {
                    selected = item;
                }
            }
            MoveEnd += handleEvent;
            if (selected != null)
            {
                markSelect(selected);
                AnimToEnd(0.5f - selected.v);
            }
        }

        /// <summary>
        /// Owned cars show no price; others show the gold price, or the money price when gold
        /// cannot buy them (getCarBuyType: 1 gold, 2 money, 3 both, 4 and 5 not for sale).
        /// </summary>
        private void showPrice(GarageCarItem item)
        {
            short id = item._data._mountID;
            if (Singleton<BusinessManager>.Instance._mountBiz.isOwnOneCar(id))
            {
                item.setBuyState();
                return;
            }
            List<int> type = Singleton<BusinessManager>.Instance._mountBiz.getCarBuyType(id);
            if (type[0] == 1 || type[0] == 3)
            {
                item._price.text = type[1].ToString();
            }
            else if (type[0] == 2)
            {
                item._price.text = "￥" + type[2];
            }
            else
            {
                item.setBuyState();
            }
        }

        private void markSelect(GarageCarItem item)
        {
            if (_selectItem != null)
            {
                _selectItem.setSelectState(false);
            }
            _selectItem = item;
            _selectItem.setSelectState(true);
        }

        /// <summary>
        /// MoveEnd handler: the card that ends in the centre becomes the garage's car.
        /// </summary>
        public void handleEvent(GarageCarItem item)
        {
            if (item == null)
            {
                return;
            }
            markSelect(item);
            item.btnOnClick();
        }

        /// <summary>
        /// Left arrow: the previous car moves one card to the centre.
        /// </summary>
        public void ToBefore()
        {
            if (!_anim)
            {
                AnimToEnd(AddValue);
            }
        }

        /// <summary>
        /// Right arrow: the next car moves one card to the centre.
        /// </summary>
        public void ToNext()
        {
            if (!_anim)
            {
                AnimToEnd(-AddValue);
            }
        }
    }
}
