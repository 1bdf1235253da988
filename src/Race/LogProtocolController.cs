/*
 * Builds a race-result log entry and sends it to the server as a USERLOG request in the
 * background. raceSettle combines the caller's finishing rank and star count with state from the
 * singletons: the last-used car and its PR value, licence level, gold count, stage, try count, and
 * owned and current mods. Device and channel data complete the entry. The class issues no other
 * request and handles no reply.
 */
using UnityEngine;
using Race;

namespace Race
{
    public class LogProtocolController : BaseProtocolController
    {
        public void raceSettle(int rankNum,int starNum)
        {
            UserLog request = new UserLog();
            request.carId = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID;
            request.appVersion = Singleton<PlatformManager>.Instance._deviceInfo.getAppVersion();
            // Convert.ToInt32 on a string gives 0 for null and throws a FormatException for
            // non-numeric text.
            request.channelId = System.Convert.ToInt32(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId());
            request.curResult = rankNum;
            request.drivenLv = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            request.expParam = string.Empty;
            request.logTime = Singleton<EntityManager>.Instance._logEntity.LogTime;
            request.machineId = Singleton<PlatformManager>.Instance._deviceInfo.getDeviceId();
            request.mobileType = Singleton<PlatformManager>.Instance._deviceInfo.getOperatorType();
            // nowDiamond is filled from the GOLD entry of _propMap, so that key must be present.
            request.nowDiamond = Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD];
            // hurdle is the current stage id, except in ITEM competitions, which log -1.
            request.hurdle = Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.ITEM ? Singleton<BusinessManager>.Instance._raceBiz._stageId : -1;
            request.pr = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue();
            request.star = starNum;
            // The try count is looked up with hurdle as the key, so an ITEM race reads the entry
            // for -1. _try must hold an entry for whichever key applies.
            request.tryNum = Singleton<EntityManager>.Instance._logEntity._try[request.hurdle];
            request.carLv = 0;
            request.messageId = 0;
            request.havePartsId = Singleton<BusinessManager>.Instance._modBiz.getOwnMod();
            request.partsId = Singleton<BusinessManager>.Instance._modBiz.getCurMod();
            HttpRequest request1 = HttpRequest.createRequest(ProtocolId.USERLOG, request);
            // Sent in the background; no handler here reads the reply.
            Singleton<NetworkManager>.Instance._http.sendRequestBackground(request1);
        }
    }
}
