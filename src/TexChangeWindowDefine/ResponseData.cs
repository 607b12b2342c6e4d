using System.Collections.Generic;

namespace TexChangeWindowDefine
{
    /// <summary>
    /// レスポンスデータ
    /// </summary>
	public class ResponseData
	{
        /// <summary>
        /// キャラ情報リスト
        /// </summary>
        public List<HeroPictureParam> heroPictureList;
        /// <summary>
        /// ユーザーキャライメージリスト
        /// </summary>
        public List<UserHeroPictureParam> userHeroPictureList;
        /// <summary>
        /// ユーザーキャラリスト
        /// </summary>
        public List<UserHeroParam> userHeroList;
        /// <summary>
        /// ユーザー情報
        /// </summary>
        public UserParam user;
	}
}
