/*
 * Fills the UILabel on the same object with a message looked up by key, once in Awake and again on
 * each SetText call.
 */
using UnityEngine;


/// <summary>
/// MH+用UILabel
/// </summary>
public class MhtbLabel : MonoBehaviour {
	[SerializeField] private string m_key = string.Empty;

	#region unity methods
	// 情報：有効になった
	private void Awake()
	{
		SetText(m_key);
	}
	#endregion // unity methods

	#region  public methods
	/// <summary>
	/// UILabelに描画する文章
	/// 予め登録されているキー
	/// </summary>
	/// <param name="key"></param>
	public void SetText(string key)
	{
		// The key is stored even when there is no ParameterManager or UILabel, in which case the
		// text is left unchanged.
		m_key = key;
		
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		
		if( pm != null )
		{
			// テキストを書き換える
			UILabel label = GetComponent<UILabel>();
			
			if( label != null ){
				label.text = pm.GetMessage( m_key );
			}
		}
	}
	#endregion // public methods
}
