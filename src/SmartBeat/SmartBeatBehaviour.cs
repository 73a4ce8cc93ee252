#define USE_SMARTBEAT_EXTRA
#define USE_SMARTBEAT_ANR
using UnityEngine;

/// <summary>
/// スマートビートBehaviour
/// <para>
/// 注意 iOSネイティブバインド処理は別途必要 
/// </para>
/// </summary>
namespace SmartBeat
{
	public class SmartBeatBehaviour : SingleObject<SmartBeatBehaviour>
	{
		private const string APP_KEY = "YOUR_SMARTBEAT_APP_KEY";

		void Awake()
		{
            SmartBeat.init(APP_KEY, usage());
			init();
		}

		void init()
		{
			addExtraData();
		}

		void addExtraData()
		{
			if(SingleObject<ExternalData>.isInstance == false) return;
			var ext                 = SingleObject<ExternalData>.instance;
			if(ext.userInfo         == null) return;

			var info                = ext.userInfo;

            SmartBeat.addExtraData("国", info.country_code);
            SmartBeat.addExtraData("言語", ((UILabel.Language)info.language).ToString());
		}

        public void SetExtraDataTransitId()
        {
            if (SingleObject<SceneManager>.isInstance == false) return;
            SmartBeat.addExtraData("遷移ID", SingleObject<SceneManager>.instance.nowScene.to.ToString());
        }

        public void SetExtraDataBattlePhaseId()
        {
            if(!GameManager.instance) return;
            SmartBeat.addExtraData("最終バトルID", ((int)GameManager.instance.GetPhase).ToString());
        }

        bool usage()
        {
#if USE_SMARTBEAT_ANR
            return true;
#else
            return false;
#endif
        }

		void OnApplicationPause(bool pauseStatus)
		{
			SmartBeat.onPause(pauseStatus);
		}
	}
}
