/// <summary>
/// ウィンドウ処理用インタフェース
/// 画面遷移しないが閉じる機能を実装したい場合、実装している事
/// </summary>
public interface Window
{
    /// <summary>
    /// Closes the window in place, with no screen transition.
    /// </summary>
    void CloseSelf();
}
