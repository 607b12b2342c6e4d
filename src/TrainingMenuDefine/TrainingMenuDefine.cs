namespace TrainingMenuDefine
{
	public enum	TRAINING_SORT
	{
		/// <summary>
		/// Zero is NONE so an unset field reads as no sort.
		/// </summary>
		TRAINING_SORT_NONE = 0,

		TRAINING_SORT_WEAPON_KIND,		//武器種別順
		TRAINING_SORT_LEVEL_DESC,		//レベル降順
		TRAINING_SORT_GET_NWER,			//最新所有順
	}

	//RESIDENT_STATUS == STATUS の状態
	public enum TRAINING_STATUS         
	{
		TRAINING_STATUS_NONE = 0,

		/// <summary>
		/// Values run in lifecycle order from purchase to reward.
		/// </summary>
		TRAINING_STATUS_PURCHASE,   //未購入
		TRAINING_STATUS_WAIT,       //待機中
		TRAINING_STATUS_NOW,		//訓練中
		TRAINING_STATUS_FINISH,     //報酬受け取り可能
		TRAINING_STATUS_COMMINGSOON,//近日開催
		TRAINING_STATUS_OPENING,    //開催中
	}
}

//============================
// EOF
//============================
