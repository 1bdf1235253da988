/*
 * Shows the ladder-race loading pop-up: track name, track length, map picture, best recorded time,
 * a random tip and six car cards filled in random order. init reads the race data stored under
 * message 15, fills the cards and registers a handler that closes the view when channel 13
 * delivers 3. Each onUpdate advances the remaining cards. A card shows its car image once that
 * image has arrived and its stagger delay has passed, and is then dropped from the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Race
{
    public class PopLoadingView : PopUpBaseView
    {
        private Text _time;
        private Text _length;
        private Image  _map;
        private Text _text;
        private Text _name;
        public string lengtString = "赛道长度:   <color=#ffaa00>{0}</color> ";
        /// <summary>
        /// Holds only the cards not yet revealed, and removeMap shrinks it until it is empty.
        /// </summary>
        private List<CarLoadingInfo> _carLoadingInfoMap = new List<CarLoadingInfo>();
        public override void init()
        {
            // The handler is registered before base.init and removed in unrefEvent with a matching
            // delegate.
            NotificationCenter.getInstance().regNotify(13, new NotificationCenter.func_notify(func_notify));
            base.init();
            bindTarget("UI/Prefab/RaceScene/Loading/LadderLoading");
            _text = _viewObj.Find("BGs/Loading").GetComponent<Text>();
            _length = _viewObj.Find("Info/Length").GetComponent<Text>();
            _map = _viewObj.Find("Info/Map").GetComponent<Image>();
            _time = _viewObj.Find("Info/Time").GetComponent<Text>();
            _name = _viewObj.Find("Info/Name").GetComponent<Text>();
            RaceDataPVE data = (RaceDataPVE)NotificationCenter.getInstance().recvMessage(15);
       
             LadderRaceData ldata = Singleton<BusinessManager>.Instance._ladderBiz.getLadderData(data._stageId);
            _length.text = string.Format(lengtString,ldata._length);
            _map.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Level/stage_pic", ldata._levelIcon +".jpg");
 
            List<int> listNum = new List<int>();
            int i = new System.Random().Next(0, Singleton<DaoManager>.Instance._commonDao._tipList.Count);
            _text.text = Singleton<DaoManager>.Instance._commonDao._tipList[i]._tip;
            _name.text = Singleton<BusinessManager>.Instance._ladderBiz.getLadderData(data._stageId)._name;
            string time = "-- -- --";
            // The best time is looked up by the race business stage id, not the stage id in the
            // received data. When there is no record, the dashes are shown.
            if (Singleton<EntityManager>.Instance._ladderEntity._fastRecord.ContainsKey((int)Singleton<BusinessManager>.Instance._raceBiz._stageId))
            {
                time = DateTimeUtil.getSecondToFormatTime(Singleton<EntityManager>.Instance._ladderEntity._fastRecord[(int)Singleton<BusinessManager>.Instance._raceBiz._stageId],new System.Text.StringBuilder()).ToString();
                D.c("最快时间：" + time);
            }
            _time.text = string.Format("最快纪录:   <color=#ffaa00>{0}</color> ", time);
            // Cards are bound to the children Cars/Car1 to Cars/Car6, so the prefab must contain
            // all six.
            for (int j = 0; j < 6; j++)
            {
                listNum.Add(j);
               CarLoadingInfo car = new CarLoadingInfo();
               car.init(_viewObj.Find("Cars/Car" + (j+1)));
                _carLoadingInfoMap.Add(car);
            }
            // Each pass picks a random remaining card slot and then removes it, so every card gets
            // exactly one entry. Pass 0 gives the player and passes 1 to 5 give NPCs 0 to 4, so
            // _NPCList needs at least five entries. For example, if num is 2 on the first pass,
            // card 2 gets the player with delay 0, and slots 0, 1, 3, 4 and 5 are left.
            for (int j = 0; j < 6; j++)
            {
                int num = UnityEngine.Random.Range(0, listNum.Count);
                if (j == 0)
                {
                    // Delays rise by 0.5 s per pass, from 0 for the player to 2.5 s for the last
                    // NPC, so the cards reveal one after another.
                    _carLoadingInfoMap[listNum[num]].setInfo(data._playerInfo, j*0.5f);
                }
                else
                {
                    _carLoadingInfoMap[listNum[num]].setInfo(data._NPCList[j-1], j*0.5f);
                }
                // Removing by value works here because the slot numbers in listNum are unique.
                listNum.Remove(listNum[num]);
            }
        }

        private bool func_notify(int a, object o)
        {
            int n = (int)o;
            switch (n)
            {
                case 3:
                    close();
                    break;

                default:
                    break;
            }

            return false;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            removeMap();
        }

        private void removeMap()
        {
            if (_carLoadingInfoMap.Count == 0)
            {
                return;
            }
            // Walking backward keeps a removal from skipping the next entry. Each isIsFinish call
            // also advances that card's delay by one frame, so it must run once per card per
            // frame.
            for (int i = _carLoadingInfoMap.Count-1; i >=0; i--)
            {
                if (_carLoadingInfoMap[i].isIsFinish())
                {
                    _carLoadingInfoMap.Remove(_carLoadingInfoMap[i]);
                }
            }
        }

        public override void unrefEvent()
        {
            base.unrefEvent();
            NotificationCenter.getInstance().unregNotify(13, new NotificationCenter.func_notify(func_notify));
        }
    }


    public class CarLoadingInfo {
        public Text _pr;
        public Text _name;
        public Text _integral;
        public Image _car;
        public Image _image;
        public Animator _ani;
        public float _delayTime;
        public Image _head;
        public CarInfo _carinfo;
        public int _headIcon;
        public void init(Transform transform)
        {
            _pr = transform.Find("PR").GetComponent<Text>();
            _name = transform.Find("Name").GetComponent<Text>();
            _integral = transform.Find("Integral").GetComponent<Text>();
            _car = transform.Find("Car").GetComponent<Image>();
            _image = transform.Find("Image").GetComponent<Image>();
            _ani = transform.GetComponent<Animator>();
            _head = transform.Find("Head").GetComponent<Image>();
        }

        /// <summary>
        /// The car image is requested through carImageCallback, and the card cannot finish until
        /// that callback sets _car.sprite.
        /// </summary>
        public void setInfo(CarInfo car,float delayTime)
        {
            _delayTime = delayTime;
            Singleton<CarImagePool>.Instance.getCarImage(car, carImageCallback,CameraType.Loading);
            _pr.text = "PR:"+car.getPRValue();
            // The entry whose id matches this device's id is shown in orange.
            if (car._id == Singleton<EntityManager>.Instance._userEntity._deviceId)
            {
                _name.text = string.Format("<color=orange>{0}</color>", "昵称:  "+car._nickName);
                _integral.text = string.Format("<color=orange>{0}</color>","积分:  "+ car._integral);
            }
            else
            {
                _name.text = "昵称:  " + car._nickName;
                _integral.text="积分:  "+ car._integral;
            }
            // Head ids start at 1: _headId 1 reads element 0 of the head table.
            _head.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._userDao._head[car._headId-1]._pictureName);
            _carinfo = car;
            _headIcon =car._headId;
        }

        /// <summary>
        /// Counts the delay down by the frame time on each call. It reports done, and calls show,
        /// once a car sprite exists and the delay is below zero.
        /// </summary>
        public bool isIsFinish()
        {
            bool isFinish = false;
            if (_delayTime >= 0)
            {
                _delayTime -= Time.deltaTime;
            }
            if (_car.sprite != null && _delayTime < 0)
            {
                isFinish = true;
            }
            if (isFinish)
            {
                show();
            }
            return isFinish;
        }

        private void carImageCallback(ulong id, Sprite tex)
        {
            // Unity's null check also returns false for a destroyed Image, so a callback that
            // arrives after the card is gone is ignored.
            if (_car != null)
            {
                _car.sprite = tex;
            }
        }

        public void show(){
            _image.gameObject.SetActive(false);
            _car.gameObject.SetActive(true);
        }



    }
}
