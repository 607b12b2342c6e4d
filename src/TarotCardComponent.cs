/*
 * Controls one tarot card widget built from a prefab. Generate instantiates the prefab and calls
 * Initialize, which must run before alpha, Turn, SetDestiny or OnClick. Initialize fills the
 * cover/picture sprite list and hooks the button. The card starts face down with its button off.
 * ToEnableButton allows one click that sets isSelectd, and Turn swaps the cover for the picture.
 * SetText builds a centred row of cloned labels from text with font-size tags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class TarotCardComponent : MonoBehaviour {

	[SerializeField]
	private UISprite m_titleBack;

	[SerializeField]
	private UILabel m_title;

	[SerializeField]
	private UISprite m_lightSprite;

	[SerializeField]
	private UISprite m_sunSprite;

	[SerializeField]
	private UISprite m_moonSprite;

	[SerializeField]
	private UISprite m_textBack;

	[SerializeField]
	private UILabel m_text;

	/// <summary>
	/// Holds the labels that SetText clones from m_text. GetText and SetTextEnable act only on
	/// these clones, never on the m_text template.
	/// </summary>
	private List<UILabel> m_labelList = new List<UILabel>();

	public UILabel title
	{
		get
		{
			return m_title;
		}
		set
		{
			m_title = value;
		}
	}

	public UISprite titleBack
	{
		get
		{
			return m_titleBack;
		}
		set
		{
			m_titleBack = value;
		}
	}

	public UISprite textBack
	{
		get
		{
			return m_textBack;
		}
		set
		{
			m_textBack = value;
		}
	}

	public bool isSelectd { get; set; }

	/// <summary>
	/// テキストの設定
	/// </summary>
	/// <param name="str">setText.含まれているタグ[0:font_size, ]</param>
	public void SetText(string str)
	{
		for (int i = 0; i < m_labelList.Count; i++)
		{
			GameObject.Destroy(m_labelList[i]);
		}
		m_labelList.Clear();

		// Tag values and split pieces line up by order: piece i (from 1) follows tag i-1, so any
		// text before the first tag is dropped. E.g. "[font size=20]A[font size=30]B" splits to
		// "", "A", "B", giving label A size 20 and label B size 30.
		MatchCollection matches = Regex.Matches(str, @"\[font size=(\d+)\]");
		string[] texts = Regex.Split(str, @"\[font size=[0-9]+\]");
		for (int i = 1; i < texts.Length; i++)
		{
			var label = GameObject.Instantiate<UILabel>(m_text);
			label.transform.parent = m_text.transform.parent;
			label.transform.localPosition = Vector3.zero;
			label.transform.localScale = Vector3.one;
			label.text = texts[i];
			m_labelList.Add(label);
		}

		int j = 0;
		foreach (Match match in matches)
		{
			if(m_labelList.Count > j)
			{
				m_labelList[j].fontSize = int.Parse(Regex.Match(match.Value, @"\d+").Value);
				j++;
			}
		}

		//中央揃えの計算
		float width = 0.0f;
		// Labels are placed left to right from x=0, each starting where the previous one's width
		// ends, using widths read after the font size is set. Shifting the shared parent left by
		// half the total centres the row: widths 40 and 60 give x=0 and x=40, and the parent moves
		// to -50.
		for (int i = 0; i < m_labelList.Count; i++)
		{
			m_labelList[i].transform.localPosition = new Vector3(width, 0, 0);
			width += m_labelList[i].width;
		}
		m_text.transform.parent.localPosition = new Vector3(-width/2.0f, 0, 0);
	}

	public string GetText()
	{
		string str = string.Empty;
		for (int i = 0; i < m_labelList.Count; i++)
		{
			str += m_labelList[i].text;
		}
		return str;
	}

	public void SetTextEnable(bool b)
	{
		for (int i = 0; i < m_labelList.Count; i++)
		{
			m_labelList[i].enabled = b;
		}
	}

	/// <summary>
	/// Filled by Initialize, with index 0 as the cover sprite and index 1 as the picture sprite.
	/// alpha, Turn and SetDestiny index it directly.
	/// </summary>
	private List<UISprite> m_spriteList;

	private UIButton m_button;

	public static TarotCardComponent Generate(GameObject parent)
	{
		var obj = ResourceUtility.InstantiatePrefab(parent, "UI/Tarot/TarotCard", true);
		var result = obj.GetComponent<TarotCardComponent>();
		result.Initialize();
		return result;
	}

	public void Initialize()
	{
		m_spriteList = new List<UISprite>();
		m_spriteList.Add(transform.Find("CardCover").GetComponentInChildren<UISprite>());
		m_spriteList.Add(transform.Find ("CardPic").GetComponentInChildren<UISprite>());
		m_spriteList[0].enabled = true;
		m_spriteList[1].enabled = false;

		m_button = GetComponentInChildren<UIButton>();
		EventDelegate.Add(m_button.onClick, OnClick);
		m_button.enabled = false;

		m_sunSprite.gameObject.SetActive(true);
		m_moonSprite.gameObject.SetActive(false);

	}

	/// <summary>
	/// Turning the button off after a click stops a second selection until ToEnableButton runs
	/// again.
	/// </summary>
	public void OnClick()
	{
		isSelectd = true;
		m_button.enabled = false;
	}

	public float alpha
	{
		get
		{
			// The getter reads only the cover sprite, while the setter fades both card sprites and
			// the light sprite.
			return m_spriteList[0].alpha;
		}
		set
		{
			m_spriteList.ForEach(x => {
				x.alpha = value;
			});
			m_lightSprite.alpha = value;
		}
	}

	public Vector3 lPos
	{
		get
		{
			return transform.localPosition;
		}
		set
		{
			transform.localPosition = value;
		}
	}

	public Vector3 lAng
	{
		get
		{
			return transform.localRotation.eulerAngles;
		}
		set
		{
			transform.localRotation = Quaternion.Euler(value);
		}
	}

	public Vector3 lScale
	{
		get
		{
			return transform.localScale;
		}
		set
		{
			transform.localScale = value;
		}
	}

	public void Translate(float x, float y, float z)
	{
		transform.Translate(x, y, z);
	}

	public void ToEnableButton()
	{
		m_button.enabled = true;
	}

	public void SetDepth(int depth)
	{
		// Gives every widget under this object, including cloned labels and sprites, the same
		// depth.
		var cs = GetComponentsInChildren<UIWidget>();
		cs.ToList().ForEach(x => {
			x.depth = depth;
		});
	}

	public void Turn()
	{
		m_spriteList[0].enabled = false;
		m_spriteList[1].enabled = true;
	}

	public void Destroy()
	{
		NGUITools.Destroy(gameObject);
	}

	public void SetDestiny(DestinyCardParam param)
	{
		// Names the picture sprite after the parameter's numeric id.
		m_spriteList[1].spriteName = param.id.ToString();
	}

	public void SetUradora()
	{
		m_sunSprite.gameObject.SetActive(false);
		m_moonSprite.gameObject.SetActive(true);
		m_lightSprite.spriteName = "tarot_choice_red";
	}

	/// <summary>
	/// Sun and moon take the same alpha, whichever one is active.
	/// </summary>
	public void SetSunAlpha(float alpha)
	{
		m_sunSprite.alpha = alpha;
		m_moonSprite.alpha = alpha;
	}
}
