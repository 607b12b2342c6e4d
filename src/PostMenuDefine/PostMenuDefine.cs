/*
 * Holds the attachment lists for posts. PostMenuWindow fills one instance from each list response
 * and passes it to every list row it creates.
 */
namespace PostMenuDefine
{
    public class Constants
    {
    }

    public class PostAttachInfo
    {
        /// <summary>
        /// Each list is overwritten on every list response, so it describes only the most recently
        /// fetched page.
        /// </summary>
        public System.Collections.Generic.List<UserPostItemParam> userPostItemList;
        public System.Collections.Generic.List<UserPostWeaponParam> userPostWeaponList;
        public System.Collections.Generic.List<UserPostArmorParam> userPostArmorList;
        public System.Collections.Generic.List<UserPostHeroParam> userPostHeroList;
        public System.Collections.Generic.List<UserPostRecipeParam> userPostRecipeList;
        public System.Collections.Generic.List<UserPostHeroPictureParam> userPostHeroPictureList;
    }
}
