/*
 * Makes the child named PV clickable. A click asks the scene manager for the title scene and then
 * destroys this object. Initialize must run before the handler is attached.
 */
using UnityEngine;

/// <summary>
/// プロモーションビデオコンポーネント
/// </summary>
public class PromotionVideoComponent : MonoBehaviour
{
    // 初期化
    public void Initialize()
    {
        // Transform.Find with a plain name looks only at direct children; without a PV child,
        // nothing becomes clickable.
        Transform content_transform = this.gameObject.transform.Find("PV");
        if (content_transform != null)
        {
            ButtonHandler handler = content_transform.gameObject.AddComponent<ButtonHandler>();
            handler.SetClickAction(OnClickPromotionVideoView);
        }
    }

    // Update is called once per frame
    public void Update()
    {
    }

    /// <summary>
    /// 動画ボタンクリーク処理
    /// </summary>
    public void OnClickPromotionVideoView()
    {
        // タイトルシーンに遷移する
        GameManager.GetInstance().GetSceneManager().GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE, null, true);

        // 自分を破棄
        Destroy(this.gameObject);
    }
}
