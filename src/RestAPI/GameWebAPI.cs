namespace RestAPI
{
	/// <summary>
	/// サーバーAPIに送る値の定義
	/// </summary>
	public static class GameWebAPI
	{
		/// <summary>チュートリアル進行API</summary>
		public static class TutorialReq
		{
			/// <summary>
			/// チュートリアルの手順(プレイヤーのチュートリアル進行度)。FINISH の 7 が終了
			/// (ExternalData.TutorialEndProgress)。
			/// </summary>
			public enum StepType : uint
			{
				TUTORIAL_GASHA = 5,
				TUTORIAL_PRESENT = 6,
				TUTORIAL_FINISH = 7,
			}
		}

		/// <summary>アイテム指定API</summary>
		public static class ItemSelectReq
		{
			/// <summary>アイテムの種類(GameConfig.PresentItemType と同じ値)</summary>
			public enum ItemType : uint
			{
				JEWEL = 2,
			}
		}
	}
}
