using System.Collections.ObjectModel;

namespace TrainingMenuDefine
{
	/// <summary>
	/// Index 0 of TRAINING_SORT_LABEL_ARRAY is an empty string, so that index i lines up with sort
	/// type i. Indices 1 to 3 hold text IDs, not display text. Each TRAINING_BOOST_DATA row is
	/// {cost, added percent}. Row 0 costs 1 and adds nothing. Row 3 costs 5 and adds 30 percent.
	/// Cost does not grow in step with the percent: it goes 1, 2, 3, 5, 10 while the percent goes 0
	/// to 40.
	/// </summary>
	public class Constants
    {
        /// <summary>
        /// トレーニング画面のPrefabパス名
        /// </summary>
        public const string PATH_PREFAB_TRAINING = "Scene/Training/TrainingScene";

        /// <summary>
        /// トレーニングリスト項目Prefabのパス名
        /// </summary>
        public const string PATH_PREFAB_TRAINING_LIST_ITEM = "Scene/Training/TrainingListItem";

        /// <summary>
        /// トレーニング設定ウィンドウのPrefabパス名
        /// </summary>
        public const string PATH_PREFAB_TRAINING_SETTING = "Scene/Training/TrainingSettingWindow";
        /// <summary>
        /// トレーニングキャラ項目Prefabのパス名
        /// </summary>
        public const string PATH_PREFAB_TRAINING_CHARA_ITEM = "Scene/Training/TrainingCharaItem";
        /// <summary>
        /// トレーニングブーストリスト項目Prefabのパス名
        /// </summary>
        public const string PATH_PREFAB_TRAINING_BOOST_LIST_ITEM = "Scene/Training/TrainingBoostItem";
        /// <summary>
        /// トレーニングブーストのPrefabパス名
        /// </summary>
        public const string PATH_PREFAB_TRAINING_BOOST = "Scene/Training/TrainingBoostWindow";

        /// <summary>
        /// 取得系のAPIパス
        /// </summary>
        public const string API_PATH_LIST_INFO = "api/training/list_info";

        /// <summary>
        /// 開放のAPIパス
        /// </summary>
        public const string API_PATH_OPEN = "api/training/open";

        /// <summary>
        /// 開始のAPIパス
        /// </summary>
        public const string API_PATH_START = "api/training/start";

        /// <summary>
        /// 終了のAPIパス
        /// </summary>
        public const string API_PATH_FINISH = "api/training/finish";

        /// <summary>
        /// 早期終了のAPIパス
        /// </summary>
        public const string API_PATH_QUICK_FINISH = "api/training/quick_finish";

        /// <summary>
        /// 停止のAPIパス
        /// </summary>
        public const string API_PATH_STOP = "api/training/stop";
		
        /// <summary>
        /// ブーストのAPIパス
        /// </summary>
        public const string API_PATH_BOOST = "api/training/boost";

		/// <summary>
		/// トレーニングソート用ラベル配列
		/// </summary>
		/// <remarks>
		/// 表示の都合のためTrainingSceneのTrainingSortTypeと合わせなければならない
		/// </remarks>
		public static readonly ReadOnlyCollection<string> TRAINING_SORT_LABEL_ARRAY = new ReadOnlyCollection<string>(
			new string[]{
				"",
				"IDC_TEXT_0001064",//取得経験値順
				"IDC_TEXT_0001065",//短い時間順
				"IDC_TEXT_0001066",//少ない消費JP順
			});

        /// <summary>
        /// ブーストで表示する情報
        /// [0] : 費用
        /// [1] : 追加されるパーセント
        /// </summary>
        public static int[][] TRAINING_BOOST_DATA = new int[][]
        {
            new int[]{  1,  0 }, //  なし
            new int[]{  2,  10 }, // ボーナスが10%上昇
            new int[]{  3,  20 }, // ボーナスが20%上昇
            new int[]{  5,  30 }, // ボーナスが30%上昇
            new int[]{  10, 40 }, // ボーナスが40%上昇
        };
	}
}
