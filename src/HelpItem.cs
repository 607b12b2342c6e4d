/*
 * A help list row that shows the message for its category and, when tapped, opens the detail
 * window with that category's help parameters.
 */
using UnityEngine;
using UIUtilities;

public class HelpItem : MonoBehaviour {

	[SerializeField]
	private UILabel m_lable = null;

	[SerializeField]
	private UIButton m_button = null;

	private TutorialParam m_param = null;

    public void Initialize( TutorialParam param ) {
		m_param = param;
		var paramManager = GameManager.GetInstance().GetParamManager();
		m_lable.text = paramManager.GetMessage( param.help_category);
		if( m_button != null ) {
            // Cleared first, so calling Initialize again leaves a single click handler.
            m_button.onClick.Clear();
			EventDelegate.Add(m_button.onClick, ()=>{
				OnClick();
			});
		}
    }

	public bool Contains( TutorialParam param ) {

		bool result = false;

		// A substring test: a stored "ab" contains a query "a", so the result is true.
		if( m_param != null && m_param.help_category.Contains(param.help_category)) {
			result = true;
		}

		return result;
	}

    private void OnClick () {

		// サウンドが実行
		var soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(221, 0.0f, false);

		var helpManager = GameManager.GetInstance().GetHelpManager();

		var paramList = helpManager.GetFindParamListHelpList(m_param.help_category);

		HelpDetailWindow.Show(paramList, null, 0.1f, 0.8f);
    }
    
}
