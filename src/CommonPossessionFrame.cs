/// <summary>
/// 所持枠拡張ウィンドウ(GUIManager.GenerateCommonPossessionFrameWindow)のボタン
/// The values are what the window passes to its callback.
/// </summary>
public static class CommonPossessionFrame
{
	public const int BUTTON_NONE = 0;			// 閉じる・いいえ
	public const int BUTTON_KAKUCHOU = 1;		// 拡張(PositiveButton_1)
	public const int BUTTON_HAKO = 2;			// 持ち物へ(PositiveButton_2)
	public const int BUTTON_HATENOSUTONE = 3;	// ハテノストーンへ
	public const int BUTTON_SUTONE = 4;			// ストーン購入(BtnSubPurchase)
}
