/*
 * Declares calls into a platform SDK: login, quit, pay, pay callback and more games, plus turning
 * a BaseDto into a message string.
 */
using UnityEngine;
using SimpleJSON;

namespace Race
{
	public interface ISDKBridge
	{
		void login();

		void quitApp();

		void pay(PayDto pay);

		void payCallback(PayCallbackDto callback);

		void moreGame();

		string getMsg (BaseDto dto);
	}

}
