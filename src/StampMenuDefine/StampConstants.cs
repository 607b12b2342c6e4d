/*
 * Holds the stamp window and list item prefab paths, the list API path and a frame count.
 */
namespace StampMenuDefine
{
    public class Constants
    {
        public const string STAMP_PATH = "Scene/Stamp/StampWindow";
        public const string API_PATH_LIST_INFO = "api/stamp/list_info";
        public const string PATH_STAMP_LIST_ITEM = "Scene/Stamp/StampListItem";
        /// <summary>
        /// A fixed count of ten frames.
        /// </summary>
        public const int NUMBER_OF_STAMP_FRAME = 10;

        private Constants()
        {
        }
    }

    public class ResponseKey
    {
        public ResponseKey()
        {
        }
    }

    public class RequestKey
    {
        public RequestKey()
        {
        }
    }

}
