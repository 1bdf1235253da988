/*
 * Sends the ladder-mode HTTP requests (nickname, archive, leaderboard, opponent matching,
 * settlement, mail, season rewards, marquee) and handles their replies in one dispatcher that
 * branches on the protocol id. Each request method builds a request object from device info and
 * the player entities held in singletons, then hands it to the network manager's HTTP sender.
 * Replies come back through httpResponseDelegate, which deserializes the body, updates business or
 * entity state and notifies views through EventCenter or ViewManager. When openTest is set, some
 * request methods skip the network and build a canned reply instead. start then feeds that reply
 * to the HTTP response delegate after a one-second delay, so real and fake replies take the same
 * path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Race;

namespace Race
{
    public class LadderProtocolController : BaseProtocolController
    {
        /// <summary>
        /// Switches the request methods into test mode. playersNickName, ladderTop, playersArchive,
        /// rankSettle and mathOpponent then answer themselves with their matching *Test reply.
        /// awardCheck, awardSeason, awardReceive and marquee return without sending anything.
        /// rewardSettle and the obsolete overloads never read this field and always go to the
        /// network.
        /// </summary>
        public bool openTest= false;
        #region Response

        /// <summary>
        /// Routes a reply through an if/else chain on _protocoId. Each branch deserializes the body
        /// into the type it expects before acting on it. A protocol id with no branch here, MARQUEE
        /// and LOGIN among them, passes through without effect.
        /// </summary>
        public override void httpResponseDelegate(Race.HttpResponse response)
        {
            if (response._protocoId == ProtocolId.PLAYERS_NICK_NAME)
            {
                NickNameResponse resp = response.deserialize<NickNameResponse>();

                UnityEngine.Debug.Log("起名字接收到下行");
                D.c("起名下行的code：" + resp.code);
               
                // The code is a string compared by exact text. Only "10000" counts as success and
                // sends event 30303 to the RANDOMNAME view. Each of the four listed error codes,
                // and any other code, shows its own tip and then sends 30302. The view therefore
                // receives one failure event whatever the cause, and only the tip tells the causes
                // apart.
                if (resp.code == "10000")
                {
                    ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RANDOMNAME, 30303);
                    Singleton<EventCenter>.Instance.send(viewEvent);
                }
                else if (resp.code == "-10001")
                {
                    Singleton<CommonViewManager>.Instance.showTip("昵称为空!");
                    ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RANDOMNAME, 30302);
                    Singleton<EventCenter>.Instance.send(viewEvent);
                }
                else if (resp.code == "-10002")
                {
                    Singleton<CommonViewManager>.Instance.showTip("昵称非法!");
                    ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RANDOMNAME, 30302);
                    Singleton<EventCenter>.Instance.send(viewEvent);
                }

                else if (resp.code == "-10003")
                {
                    Singleton<CommonViewManager>.Instance.showTip("昵称重复!");
                    ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RANDOMNAME, 30302);
                    Singleton<EventCenter>.Instance.send(viewEvent);
                }

                else if (resp.code == "-10004")
                {
                    Singleton<CommonViewManager>.Instance.showTip("服务器错误!");
                    ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RANDOMNAME, 30302);
                    Singleton<EventCenter>.Instance.send(viewEvent);
                }
                else {
                        // Catches every code not matched above. The raw code is appended to the
                        // tip so an unexpected value shows on screen, and a null code concatenates
                        // as empty text.
                        Singleton<CommonViewManager>.Instance.showTip("未知错误代码:" + resp.code);
                        ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RANDOMNAME, 30302);
                        Singleton<EventCenter>.Instance.send(viewEvent);
                    
                }
            }
            else if (response._protocoId == ProtocolId.LADDER_TOP)
            {
                LadderTopList resp = response.deserialize<LadderTopList>();
                // The list is stored through the ladder business object before the LADDER_TOP view
                // gets event 30802. A handler that reads the list on this event therefore finds
                // the new entries.
                Singleton<BusinessManager>.Instance._ladderProtocalBiz.updateTopList(resp.topLists);
                ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.LADDER_TOP, 30802);
                Singleton<EventCenter>.Instance.send(viewEvent);
            }
            else if (response._protocoId == ProtocolId.PLAYERS_ARCHIVE)
            {
                CommonResponse resp = response.deserialize<CommonResponse>();
                D.c("建档下行的code：" + resp.code);
                // On success, the RANDOMNAME view gets 30306, a login request goes out through the
                // login controller, and the "unfirstLogin" flag is saved as true. login() itself
                // sends only when that flag is already true. Because the flag is saved after the
                // call, swapping these lines changes whether login sends on a first archive.
                if (resp.code == "10000")
                {
                    ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RANDOMNAME, 30306);
                    Singleton<EventCenter>.Instance.send(viewEvent);
                    Singleton<ProtocolControllerManager>.Instance._loginProtocolController.login();
                    PlayerPrefsHelper.SaveBool("unfirstLogin",true);

                }
                else if (resp.code == "-10004")
                {
                    // Code "-10004" sends 30305 to the RANDOMNAME view and shows no tip. Any other
                    // non-success code falls to the else below, which shows a tip with the code
                    // and sends no view event.
                    ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RANDOMNAME, 30305);
                    Singleton<EventCenter>.Instance.send(viewEvent);
                }
                else {
                    Singleton<CommonViewManager>.Instance.showTip("下行建档代码:" + resp.code);
                    
                }
            }
            else if (response._protocoId == ProtocolId.RANK_SETTLE)
            {
                LadderTopList resp = response.deserialize<LadderTopList>();

                // For any RANK_SETTLE reply that deserializes, the SETTLE view gets event 5 with
                // no data in the bundle.
                ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.SETTLE, 5);

                Singleton<EventCenter>.Instance.send(viewEvent);
            }
            else if (response._protocoId == ProtocolId.MATH_OPPONENT)
            {
                LadderSelectList resp = response.deserialize<LadderSelectList>();
                D.c(string.Format("服务器下行{0}个对手!", resp.selectLists.Count));
                // With fewer than five opponents, nothing is updated and no view event is sent.
                // Five or more go on to build the race. mathOpponentTest produces exactly five,
                // the smallest count that passes this check.
                if (resp.selectLists.Count < 5)
                {

                }
                else {

                    // The server's integral replaces the local ladder entity's value, and the
                    // entity is saved only when the two differ. Example: local 120 and server 135
                    // sets 135 and saves; if both are 120, the save is skipped.
                    if (resp.integral != Singleton<EntityManager>.Instance._ladderEntity._integral)
                    {

                        Singleton<EntityManager>.Instance._ladderEntity._integral = resp.integral;
                        Singleton<EntityManager>.Instance._ladderEntity.save();

                    }

                    // The race data is built from the whole reply and passed to the race business
                    // object through initRank. After that, the race object's testData is posted as
                    // notification 405.
                    RaceDataPVE raceData = Singleton<BusinessManager>.Instance._ladderProtocalBiz.createRaceData(resp);
                    Singleton<BusinessManager>.Instance._raceBiz.initRank(raceData);
                    NotificationCenter.getInstance().postMessage(405, Singleton<BusinessManager>.Instance._raceBiz.testData);

                    Debug.Log("匹配接收到下行");

                    ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, 10705);
                    // raceData rides in the event bundle, so the MANY_PEOPLE_RANK view receives it
                    // together with event 10705.
                    viewEvent._bundleData.PutObject(raceData);
                    Singleton<EventCenter>.Instance.send(viewEvent);
                }
            }
            else if (response._protocoId == ProtocolId.AWARD_CHECK)
            {
                RewardRes resp = response.deserialize<RewardRes>();

                Debug.Log("下行邮件查询:" + resp.msgItem.Count);
                // The reply's playerId replaces the user entity's playerId before the mail is
                // stored. Later awardCheck and awardReceive calls read that field, so they send
                // the id this reply carried.
                Singleton<EntityManager>.Instance._userEntity.playerId = resp.playerId;
                Singleton<BusinessManager>.Instance._ladderProtocalBiz.updateMail(resp);
                // The message view opens only when all four checks hold: a reward exists, it has
                // at least one award entry, no MAIN_MASSAGE popup is already open, and every guide
                // is finished. The open-popup check keeps a repeated mail reply from opening a
                // second copy.
                if (Singleton<EntityManager>.Instance._ladderEntity._reward != null && Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo.Count > 0 && Singleton<ViewManager>.Instance._popUpViewManager.getViewById(ViewConstant.ViewId.MAIN_MASSAGE) == null&& Singleton<BusinessManager>.Instance._ladderBiz.isFinishAllGuide())
                {

                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MAIN_MASSAGE);

                }

            }
            else if (response._protocoId == ProtocolId.AWARD_CONFIRM)
            {
                RewardConfirmRes resp = response.deserialize<RewardConfirmRes>();
                ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.MAIN_MASSAGE, 33001);
                // Only status 0 counts as success. The bool placed in the bundle is true for 0 and
                // false for any other status, and it tells the MAIN_MASSAGE view under event 33001
                // whether the claim went through.
                if (resp.status==0)
                {
                    D.c("领取成功");//刷新界面
                    viewEvent._bundleData.PutObject(true);
                }
                else {
                    D.c("领取失败");
                    viewEvent._bundleData.PutObject(false);
                }
                Singleton<EventCenter>.Instance.send(viewEvent);
                Debug.Log("下行确认领取奖励:" + resp.status);
            }
            else if (response._protocoId == ProtocolId.AWARD_SEASON)
            {
                SeasonConfigRes resp = response.deserialize<SeasonConfigRes>();
                ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.MAIN, MainSceneConstant.EVT_SHOW_RANK_VIEW);
                // The season id is stored on the ladder entity from the reply before the MAIN view
                // is told to show the rank view. A handler that reads the season on that event
                // sees the new value.
                Singleton<EntityManager>.Instance._ladderEntity.setSeasonId(resp);
                Singleton<EventCenter>.Instance.send(viewEvent);
                D.c("赛季奖励下行");
            }
            else if (response._protocoId == ProtocolId.SEASON_RESULTS)
            {
                SeasonResults resp = response.deserialize<SeasonResults>();
                D.c("赛季奖励下行:"+resp.seasonLists.Count);
                // initSeasonResult runs for every reply, including an empty list. The season
                // reward view opens only when the list has entries; an empty list shows a tip
                // instead.
                Singleton<BusinessManager>.Instance._ladderProtocalBiz.initSeasonResult(resp);
                if (resp.seasonLists.Count>0)
                {
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.SEASON_REWARD_INFO);
                }
                else {
                    Singleton<CommonViewManager>.Instance.showTip("活动未开启");
                }
            }
        }
    #endregion

        #region Request

        /// <summary>
        /// 起名字
        /// </summary>
      public  void playersNickName(string name)
        {
            Debug.Log("上行起名");
            NickNameRequest request = new NickNameRequest();//创建协议
            request.nickname = name;
            // The request is filled before openTest is checked, so test mode still reads the
            // device id. The test reply always carries code "10000", which drives the success
            // branch.
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();//设置参数
            if (openTest)
            {
                this.playersNickNameTest();
                return;
            }

            HttpRequest httpRequest = HttpRequest.createRequest(ProtocolId.PLAYERS_NICK_NAME, request);//创建协议请求
            // Only the end-block flag is cleared here; the start flag keeps whatever createRequest
            // set.
            httpRequest._isBlockEndOpera = false;
            Singleton<NetworkManager>.Instance._http.sendRequest(httpRequest);//发送协议请求
        }

        /// <summary>
        /// 排行榜
        /// </summary>
       public void ladderTop()
        {
            Debug.Log("上行天梯赛");
            LadderTopListRequest request = new LadderTopListRequest();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            // In test mode, ladderTopTest supplies fifty generated entries in place of the server
            // list.
            if (openTest)
            {
                this.ladderTopTest();
                return;
            }
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.LADDER_TOP, request);
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        /// <summary>
        /// 查询邮件
        /// </summary>
        public void awardCheck()
        {
           // Sends only when the "unfirstLogin" preference is true. A successful PLAYERS_ARCHIVE
           // reply is what saves that flag, so before then this call does nothing.
           bool isNovice= PlayerPrefsHelper.GetBool("unfirstLogin");
            if (isNovice)
            {
                Debug.Log("上行邮件查询");
                RewardReq request = new RewardReq();
                request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
                request.playerId = Singleton<EntityManager>.Instance._userEntity.playerId;
                // Test mode returns here without producing any fake mail reply.
                if (openTest)
                {
                    return;
                }
                HttpRequest request1 = HttpRequest.createRequest(ProtocolId.AWARD_CHECK, request);
                request1._isBlockStartOpera = false;
                request1._isBlockEndOpera = false;
                // Goes out through sendRequestBackground with both block flags cleared. Most other
                // requests in this class use sendRequest.
                Singleton<NetworkManager>.Instance._http.sendRequestBackground(request1);
            }

        }

        /// <summary>
        /// 赛季配置查询
        /// </summary>
        public void awardSeason()
        {
            Debug.Log("上行赛季奖励查询");
            SeasonConfigReq request = new SeasonConfigReq();
            request.channelId = Singleton<PlatformManager>.Instance._deviceInfo.getChannelId();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            // Test mode returns without a canned reply, so no season event reaches the MAIN view.
            if (openTest)
            {
                return;
            }
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.AWARD_SEASON, request);
            // Both block flags are set, unlike the mail and marquee queries that clear them.
            request1._isBlockStartOpera = true;
            request1._isBlockEndOpera = true;
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        /// <summary>
        /// 奖励领取
        /// </summary>
        public void awardReceive()
        {
            Debug.Log("上行赛季奖励领取");
            RewardConfirmReq request = new RewardConfirmReq();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            request.playerId = Singleton<EntityManager>.Instance._userEntity.playerId;
            // Claims only the first award entry. _reward must be non-null and _awardInfo
            // non-empty, or this line throws before anything is sent. The AWARD_CHECK branch opens
            // the message view only when those conditions hold.
            request.rewardId = Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo[0].id;
            D.c("领奖id：" + request.rewardId);
            if (openTest)
            {
                return;
                
            }
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.AWARD_CONFIRM, request);
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        /// <summary>
        /// 跑马灯信息
        /// </summary>
        public void marquee()
        {
            // Uses the same flag gate and the same RewardReq fields as awardCheck. The request is
            // addressed to MARQUEE and sent with sendRequest, with all three block flags cleared.
            bool isNovice = PlayerPrefsHelper.GetBool("unfirstLogin");
            if (isNovice)
            {
                Debug.Log("上行跑马灯查询");
                RewardReq request = new RewardReq();
                request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
                request.playerId = Singleton<EntityManager>.Instance._userEntity.playerId;
                if (openTest)
                {
                    return;
                }
                HttpRequest request1 = HttpRequest.createRequest(ProtocolId.MARQUEE, request);
                request1._isBlock = false;
                request1._isBlockStartOpera = false;
                request1._isBlockEndOpera = false;
                Singleton<NetworkManager>.Instance._http.sendRequest(request1);
            }
        }

        /// <summary>
        /// 上行建档
        /// </summary>
        public void playersArchive(string name)
        {
            Debug.Log("上行建档");
            PlayerActiveRequest request = new PlayerActiveRequest();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            request.channelId = Singleton<PlatformManager>.Instance._deviceInfo.getChannelId();
            // Sends a full profile snapshot: car status string, grade, integral, icon and the
            // last-used car's PR value. level and licence both take _licenseLevel. The nickname
            // comes from the argument, not the user entity. _lastUseCar must be set, or reading
            // its PR value throws.
            request.carStatus = Singleton<BusinessManager>.Instance._ladderProtocalBiz.ladderPlayer2String();
            request.grading = Singleton<EntityManager>.Instance._ladderEntity._grade;
            request.integral = Singleton<EntityManager>.Instance._ladderEntity._integral;
            request.level = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.licence = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.nikeName = name;
            request.portrait = Singleton<EntityManager>.Instance._userEntity._iconId;
            request.prValue = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue();
            request.status = 0;
            if (openTest)
            {
                // The canned reply carries code "10000", so the success branch also calls login
                // and saves the "unfirstLogin" flag, just as a real reply would.
                this.playersArchiveTest();
                return;
            }
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.PLAYERS_ARCHIVE, request);
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        /// <summary>
        /// 排行结算
        /// </summary>
        public void rankSettle()
        {
            Debug.Log("上行比赛结算");
            LadderClearingRequest request = new LadderClearingRequest();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            // Uses the same fields as playersArchive, with two differences: the nickname comes
            // from the user entity's _name, and channelId is left unset.
            request.carStatus = Singleton<BusinessManager>.Instance._ladderProtocalBiz.ladderPlayer2String();
            request.grading = Singleton<EntityManager>.Instance._ladderEntity._grade;
            request.integral = Singleton<EntityManager>.Instance._ladderEntity._integral;
            request.level = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.licence = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.nikeName = Singleton<EntityManager>.Instance._userEntity._name;
            request.portrait = Singleton<EntityManager>.Instance._userEntity._iconId;
            request.prValue = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue();
            request.status = 0;
            if (openTest)
            {
                this.rankSettleTest();
                return;
            }
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.RANK_SETTLE, request);
            // All three block flags are cleared, so the settlement request goes out without
            // blocking.
            request1._isBlock = false;
            request1._isBlockStartOpera = false;
            request1._isBlockEndOpera = false;
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        /// <summary>
        /// 赛季末奖励信息
        /// </summary>
        public void rewardSettle()
        {
            Debug.Log("上赛季奖励查询");
            SeasonResultReq request = new SeasonResultReq();
            request.channelId = Singleton<PlatformManager>.Instance._deviceInfo.getChannelId();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            // This method has no openTest check and always sends to the network, with all three
            // block flags set.
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.SEASON_RESULTS, request);
            request1._isBlock = true;
            request1._isBlockStartOpera = true;
            request1._isBlockEndOpera = true;
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        /// <summary>
        /// 匹配
        /// </summary>
        public  void mathOpponent()
        {
            Debug.Log("上行比赛对手匹配");
            LadderSelect request = new LadderSelect();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            if (openTest)
            {
                this.mathOpponentTest();
                return;
            }
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.MATH_OPPONENT, request);
            // Both block flags are cleared. The reply reaches the MATH_OPPONENT branch, which
            // builds the race only when at least five opponents come back.
            request1._isBlockStartOpera = false;
            request1._isBlockEndOpera = false;
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);

        }

        /// <summary>
        /// The obsolete overloads below never check openTest and always send through sendRequest.
        /// </summary>
        [Obsolete]
        public void login(string id)
        {
            LoginLogRequest request = new LoginLogRequest();//创建协议
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            request.appVersion = Singleton<PlatformManager>.Instance._deviceInfo.getAppVersionName();
            // int.Parse throws a FormatException when the channel id is not numeric, so in that
            // case nothing is sent.
            request.channelId = int.Parse(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId());
            request.expParam = string.Empty;
            request.loginTime = Convert.ToString(Singleton<PlatformManager>.Instance._deviceInfo.getNetworkTime());
            request.mark = 0;
            request.mobileBrandType = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceModel();
            request.mobileNum = Singleton<PlatformManager>.Instance._deviceInfo.getPhoneNumber();
            request.mobileType = Singleton<PlatformManager>.Instance._deviceInfo.getOperatorType();
            request.writeTime = Convert.ToString(Singleton<PlatformManager>.Instance._deviceInfo.getNetworkTime());
            HttpRequest httpRequest = HttpRequest.createRequest(ProtocolId.LOGIN, request);//创建协议请求
            Singleton<NetworkManager>.Instance._http.sendRequest(httpRequest);//发送协议请求
        }

        [Obsolete]
        public void ladderTop(string id)
        {
            LadderTopListRequest request = new LadderTopListRequest();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.LADDER_TOP, request);
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        [Obsolete]
        public void playersArchive(string id, string name)
        {
            // Unlike the current playersArchive, this overload sets no channelId and takes the
            // nickname from the user entity's _name.
            PlayerActiveRequest request = new PlayerActiveRequest();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            request.carStatus = Singleton<BusinessManager>.Instance._ladderProtocalBiz.ladderPlayer2String();
            request.grading = Singleton<EntityManager>.Instance._ladderEntity._grade;
            request.integral = Singleton<EntityManager>.Instance._ladderEntity._integral;
            request.level = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.licence = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.nikeName = Singleton<EntityManager>.Instance._userEntity._name;
            request.portrait = Singleton<EntityManager>.Instance._userEntity._iconId;
            request.prValue = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue();
            request.status = 0;
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.PLAYERS_ARCHIVE, request);
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        [Obsolete]
        public void rankSettle(string id, string name)
        {
            LadderClearingRequest request = new LadderClearingRequest();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            request.carStatus = Singleton<BusinessManager>.Instance._ladderProtocalBiz.ladderPlayer2String();
            request.grading = Singleton<EntityManager>.Instance._ladderEntity._grade;
            request.integral = Singleton<EntityManager>.Instance._ladderEntity._integral;
            request.level = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.licence = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.nikeName = Singleton<EntityManager>.Instance._userEntity._name;
            request.portrait = Singleton<EntityManager>.Instance._userEntity._iconId;
            request.prValue = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue();
            request.status = 0;
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.RANK_SETTLE, request);
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }

        [Obsolete]
        public void mathOpponent(string id)
        {
            LadderSelect request = new LadderSelect();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.MATH_OPPONENT, request);
            Singleton<NetworkManager>.Instance._http.sendRequest(request1);
        }
        #endregion

        #region Test
        /// <summary>
        /// 登入测试
        /// </summary>
        public void loginTest()
        {
            CommonResponse response = new CommonResponse();
            response.code = "111";
            response.message = string.Empty;
            response.url = string.Empty;

            // The reply object is serialized with the same getByte used for requests, then wrapped
            // as a LOGIN response and delivered through start after the one-second delay.
            byte[] responseBytes = HttpRequest.getByte(response);

            HttpResponse httpResponse = HttpResponse.createResponse(ProtocolId.LOGIN, responseBytes);
            CoroutineTool.startCoroutine(start(httpResponse));
        }

        /// <summary>
        /// 起名字
        /// </summary>
        public void playersNickNameTest()
        {
            NickNameResponse response = new NickNameResponse();
            response.code = "10000";
            byte[] responseBytes = HttpRequest.getByte(response);

            HttpResponse httpResponse = HttpResponse.createResponse(ProtocolId.PLAYERS_NICK_NAME, responseBytes);
            CoroutineTool.startCoroutine(start(httpResponse));
        }

        public void ladderTopTest()
        {
            LadderTopList response = new LadderTopList();
            response.topLists = new List<LadderTopList.LadderTopListItem>();
            LadderTopList.LadderTopListItem childResponse;
            // Builds fifty entries whose integral falls by ten each step: i=0 gives (50-0)*10=500
            // and i=49 gives 10, so the list runs best-first. grading is derived from each
            // integral by getGrade. Every entry gets rank 1.
            for (int i = 0; i < 50; i++)
            {

                childResponse = new LadderTopList.LadderTopListItem();
                childResponse.carStatus = Singleton<BusinessManager>.Instance._ladderProtocalBiz.getRandomCarString();
                childResponse.integral = (50 - i)*10;
                childResponse.grading = Singleton<BusinessManager>.Instance._ladderBiz.getGrade(childResponse.integral);
                childResponse.licence = 0;
                childResponse.machineId = string.Empty;
                childResponse.nikeName = Singleton<BusinessManager>.Instance._ladderBiz.getRandomName();
                // Unity's integer Random.Range excludes its upper bound, so Count is used as the
                // bound and every head can be picked.
                childResponse.portrait = Singleton<DaoManager>.Instance._userDao._head[UnityEngine.Random.Range(0, Singleton<DaoManager>.Instance._userDao._head.Count)]._id;
                // Unity's integer Random.Range excludes the upper bound, so prValue lands in 0 to
                // 1499.
                childResponse.prValue = UnityEngine.Random.Range(0, 1500);
                childResponse.rank = 1;
                childResponse.status = 0;

                response.topLists.Add(childResponse);
            }
            byte[] responseBytes = HttpRequest.getByte(response);

            HttpResponse httpResponse = HttpResponse.createResponse(ProtocolId.LADDER_TOP, responseBytes);

            CoroutineTool.startCoroutine(start(httpResponse));
        }
        public void awardSelectTest()
        {
            // Serializes a RewardReq with playerId 0 as the AWARD_CHECK body and delivers it
            // through start.
            RewardReq request = new RewardReq();
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            request.playerId = 0;
            byte[] responseBytes = HttpRequest.getByte(request);
            HttpResponse httpResponse = HttpResponse.createResponse(ProtocolId.AWARD_CHECK, responseBytes);
            CoroutineTool.startCoroutine(start(httpResponse));
        }

        public void awardReceiveTest()
        {

            NoticeMsgRes response = new NoticeMsgRes();
            response.msgItem = new List<NoticeMsgRes.NoticeMsgItem>();
            NoticeMsgRes.NoticeMsgItem childResponse;
            for (int i = 0; i < 10; i++)
            {

                childResponse = new NoticeMsgRes.NoticeMsgItem();
                childResponse.palyerName = string.Empty;
            }
            byte[] responseBytes = HttpRequest.getByte(response);

            HttpResponse httpResponse = HttpResponse.createResponse(ProtocolId.AWARD_CONFIRM, responseBytes);
            CoroutineTool.startCoroutine(start(httpResponse));
        }

        public void playersArchiveTest()
        {
            CommonResponse response = new CommonResponse();
            response.code = "10000";
            response.message = string.Empty;
            response.url = string.Empty;
            

            byte[] responseBytes = HttpRequest.getByte(response);

            HttpResponse httpResponse = HttpResponse.createResponse(ProtocolId.PLAYERS_ARCHIVE, responseBytes);
            CoroutineTool.startCoroutine(start(httpResponse));
        }

        public void rankSettleTest()
        {
            LadderTopList.LadderTopListItem childResponse;

            // Builds a single entry with fixed values and serializes it as the RANK_SETTLE body.
            childResponse = new LadderTopList.LadderTopListItem();
            childResponse.carStatus = Singleton<BusinessManager>.Instance._ladderProtocalBiz.getRandomCarString();
            childResponse.grading = 1;
            childResponse.integral = 11;
            childResponse.licence = 0;
            childResponse.machineId = string.Empty;
            childResponse.nikeName = "侠盗飞车";
            childResponse.portrait = 1;
            childResponse.prValue = 11;
            childResponse.rank = 1;
            childResponse.status = 0;

            byte[] responseBytes = HttpRequest.getByte(childResponse);

            HttpResponse httpResponse = HttpResponse.createResponse(ProtocolId.RANK_SETTLE, responseBytes);

            CoroutineTool.startCoroutine(start(httpResponse));
        }

       public void mathOpponentTest()
        {
            LadderSelectList response = new LadderSelectList();
            response.selectLists = new List<LadderSelectList.LadderSelectListItem>();
            LadderSelectList.LadderSelectListItem childResponse;
            // Builds exactly five opponents, the minimum the MATH_OPPONENT branch accepts.
            // integral is 0 to 499 and grading copies it. level is 0 to 19, licence is 0 or 1, and
            // rank is 0 to 4.
            for (int i = 0; i < 5; i++)
            {
                childResponse = new LadderSelectList.LadderSelectListItem();
                childResponse.carStatus= Singleton<BusinessManager>.Instance._ladderProtocalBiz.getRandomCarString();
                childResponse.integral = UnityEngine.Random.Range(0, 500);
                childResponse.grading = childResponse.integral;
                childResponse.level = UnityEngine.Random.Range(0,20);
                childResponse.licence = UnityEngine.Random.Range(0,2);
                childResponse.machineId = "111";
                childResponse.nikeName =Singleton<BusinessManager>.Instance._ladderBiz.getRandomName(); ;
                // RandomUtil.getRandomInteger excludes its upper bound too, so Count is used as the
                // bound and every head can be picked.
                childResponse.portrait= Singleton<DaoManager>.Instance._userDao._head[RandomUtil.getRandomInteger(0, Singleton<DaoManager>.Instance._userDao._head.Count)]._id;
                childResponse.prValue = 20;
                childResponse.rank = UnityEngine.Random.Range(0, 5);
                response.selectLists.Add(childResponse);
            }
            byte[] responseBytes = HttpRequest.getByte(response);

            HttpResponse httpResponse = HttpResponse.createResponse(ProtocolId.MATH_OPPONENT, responseBytes);
            CoroutineTool.startCoroutine(start(httpResponse));
        }

        /// <summary>
        /// Runs as a coroutine through CoroutineTool, so the caller returns at once. After one
        /// second, it calls the HTTP response delegate with the fake reply, as if the reply had
        /// come from the network.
        /// </summary>
        public IEnumerator start(HttpResponse HttpResponse)
        {
            yield return new WaitForSeconds(1);
            Singleton<NetworkManager>.Instance._http._responseDelegate(HttpResponse);
        }
        #endregion
    }
}
