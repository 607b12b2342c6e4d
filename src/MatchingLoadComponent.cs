/*
 * Shows a loading ticker. Start picks one tip by the current millisecond, shows its title in
 * brackets and clones the template label twice with the tip text into a table, then destroys the
 * template. Update slides every label left. It moves labels that have left the panel on the left
 * to the end of the table, then repositions it, so the text loops.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MatchingLoadComponent : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_panel;
	[SerializeField]
	private UITable m_table;
	[SerializeField]
	private UILabel m_srcLabel;
	[SerializeField]
	private UILabel m_titleLabel;

	public void Start ()
	{
		List<string> msgList = new List<string>();
		ParameterManager paramM = GameManager.GetInstance().GetParamManager();

		float rate = System.DateTime.Now.Millisecond / 999.0f;

		var tipsList = paramM.GetTipsParamList();
		// Example: millisecond 500 with 9 tips gives rate ≈ 0.5005, Lerp(0, 8, rate) ≈ 4.004,
		// which rounds to index 4.
		var tipsParam = tipsList[Mathf.RoundToInt(Mathf.Lerp(0,tipsList.Count - 1,rate))];
		m_titleLabel.text = "【" + tipsParam.title.Replace("\n", string.Empty) + "】";

		msgList.Add(tipsParam.text.Replace("\n", string.Empty));
		msgList.Add(tipsParam.text.Replace("\n", string.Empty));

		foreach(var item in msgList)
		{
			UILabel label = _CreateLabel(item);
			label.transform.SetParent(m_table.transform);
			label.gameObject.ResetTransform();
		}
		m_table.Reposition();

		// The template is destroyed after cloning, so _CreateLabel works only before this line.
		NGUITools.Destroy(m_srcLabel.gameObject);
	}

	public void Update ()
	{
		m_table.GetChildList().ForEach(x=>{x.transform.Translate(-0.25f*Time.deltaTime,0,0);});

		var childList = m_table.GetChildList().FindAll(x=>!m_panel.IsVisible(x.GetComponent<UILabel>()) && x.localPosition.x < 0).ToList();

		if(childList.Count > 0)
		{
			childList.ForEach(x=>{x.SetAsLastSibling();});
			m_table.Reposition();
		}
	}

	private UILabel _CreateLabel(string msg)
	{
		GameObject result = ResourceUtility.InstantiatePrefab(m_srcLabel.gameObject);

		UILabel label = result.GetComponent<UILabel>();
		label.text = msg;

		return label;
	}
}
