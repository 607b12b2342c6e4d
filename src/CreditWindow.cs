/*
 * Shows a sub-menu window with a scrollable credits and license text. Show opens the window prefab
 * and returns its component. Start sets the title, then fills the single label with one fixed
 * string, and then moves the scroll view back to its start so the new content shows from the top.
 */
using UnityEngine;

public class CreditWindow : SubMenuWindow
{
	public UIScrollView m_scroll;
	[SerializeField] public UILabel  m_label;

	//---------------------------------------------
	public static CreditWindow Show()
	{
		// The path names the prefab that SubMenuBase.ShowWindow loads. If the loaded object has no
		// CreditWindow component, GetComponent makes this return null.
		string prefabName = "Scene/Option/CreditWindow";
		var obj = SubMenuBase.ShowWindow(prefabName);
		return obj.GetComponent<CreditWindow>();
	}

	public override void Start()
	{
		base.Start();
		// The title is passed as a text ID rather than as display text, and no hint is shown.
		SetTitle("IDC_TEXT_0000174", MenuDefine.HINT_TYPE.HINT_TYPE_NONE);

		//スクロールリストを生成
		_CreateScrollList();
	}

	/// <summary>
	/// Does nothing beyond the base update.
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	//クレジット生成
	private void _CreateScrollList()
	{
		m_label.text = 
"\n\n\t\n\t\n\t\t\t\n"+
"\t\t＜Producer/Director＞\n\n"+
"\t\t　MINATO\n\n"+
"\n\n\n\n\n\n"+

"\t\t＜Game Director＞\n\n"+
"\t\t　Ryota Kanemura\n\n"+
"\n\n"+
"\t\t　\n"+

"\t\t＜Level Director＞\n\n"+
"\t\t　Kenji Morisaki\n\n\n\n\n"+

"\t\t＜Game Programmers＞\n\n"+
"\t\t　Lead Game Programmer\n"+
"\t\t　\n"+
"\t\t　　Lucas Hanazawa\n\n\n\n"+
"\t\t　Game Programmers\n"+
"\t\t　\n"+
"\t\t　　Yusuke Nakabayashi\n\n"+
"\t\t　　Daisuke Arai\n\n"+
"\t\t　　Shota Imai\n\n"+
"\t\t　　Takeshi Nomura\n\n"+
"\t\t　　Ryo Fujisawa\n\n\n"+
"\t\t　　\n"+

"\t\t＜Server Programmers＞\n\n"+
"\t\t　Lead Server Programmer\n"+
"\t\t　\n"+
"\t\t　　Kenji Morisaki\n\n\n\n\n"+
"\t\t　Server Programmers\n"+
"\t\t　\n"+
"\t\t　　Haruki Tsuda\n\n"+
"\t\t　　Goro Sekine\n\n"+
"\t\t　　Naoki Kubo\n\n"+
"\t\t　　Jiro Umeda\n\n"+
"\t\t　　Aya Kisaragi\n\n"+
"\t\t　　Ken Yagami\n\n"+
"\t\t　　Mio Hirose\n\n\n"+
"\t\t　　\n"+
"\t\t　　\n"+

"\t\t＜Game Designers＞\n\n"+
"\t\t　Game Desginer\n"+
"\t\t　\n"+
"\t\t　　Sho Kamiya\n\n\n\n"+
"\t\t　　\n"+

"\t\t＜Artist＞\n\n"+
"\t\t  Lead Artist\n"+
"   \n"+
"\t\t    Makoto Ishida\n\n\n\n"+
"\t\t  Graphic Artists\n"+
"\t\t   \n"+
"\t\t    Saki Odagiri\n\n"+
"\t\t    Hiroshi Kawabe\n\n"+
"\t\t    Pipo\n\n\n"+
"\t\t  Character Artists\n\n"+
"\t\t    Kotone\n\n"+
"\t\t    7788\n\n"+
"\t\t    Akane\n\n\n\n"+
"\t\t  Web Graphic Artists\n\n"+
"\t\t    Kazuya Miura\n\n"+
"\t\t    Yuki Shirai\n\n"+
"\t\t    Rina Okada\n\n\n\n"+
"\t\t  CG Artists & Adviser\n\n"+
"\t\t    Normetix Inc.\n\n\n\n"+
"\t\t  UI Artists & Adviser\n\n"+
"\t\t    RalriZa Inc.\n\n\n"+
"\t\t　　\n"+

"\t\t＜Tool Programmers＞\n\n"+
"\t\t　Lead Tool Programmer\n"+
"\t\t　\n"+
"\t\t　　Daisuke Arai\n"+
"\t\t　　\n"+
"\n\n"+
"\t\t　Tool Programmer\n"+
"\t\t　\n"+
"\t\t　　Shota Imai\n"+
"\n\n\n\n"+

"\t\t＜Infrastructure Engineers＞\n\n"+
"\t\t　Lead Infrastructure Engineer\n"+
"\t\t　　\n"+
"\t\t　　Satoru Hayama\n"+
"\t\t　　\n"+
"\n\n\n"+
"\t\t　Infrastructure Engineers\n"+
"\t\t　\n"+
"\t\t　　Tetsuya Mizuno\n\n"+
"\t\t　　Akira Tominaga\n\n"+
"\t\t　　Yuta Kurosawa\n\n"+
"\t\t　　Kohta Shiraishi\n\n"+
"\n\n"+

"\t\t＜Scenario Writer＞\n\n"+
"\t\t　　MINATO\n\n"+
"\t\t　　Makoto Ishida\n\n"+
"\n\n\n"+

"\t\t＜Sales And Marketing＞\n\n"+
"\t\t　　Masato Enomoto\n"+
"\t\t　　\n"+
"\n\n\n"+

"\t\t＜Product Manager＞\n\n"+
"\t\t　　Hayato Uchida\n\n"+
"\n\n\n"+

"\t\t------------------------------------- LICENSES -------------------------------------\n\n"+

"\t\t・Ionic.Zlib\n\n"+

"\t\t\tCopyright (c) 2009 Alex Whitfield and Microsoft Corporation. All rights reserved.\n\n"+

"\t\t\tMicrosoft Public License (Ms-PL) \n\n"+

"\t\t\tThis license governs use of the accompanying software. If you use the software, you accept this license. If you do not accept the license, do not use the software.\n\n\n"+

"\t\t\t1. Definitions\n\n"+

"\t\t\tThe terms “reproduce,” “reproduction,” “derivative works,” and “distribution” have the same meaning here as under U.S. copyright law.\n\n"+

"\t\t\tA “contribution” is the original software, or any additions or changes to the software.\n\n"+

"\t\t\tA “contributor” is any person that distributes its contribution under this license.\n\n"+

"\t\t\t“Licensed patents” are a contributor’s patent claims that read directly on its contribution.\n\n\n"+

"\t\t\t2. Grant of Rights\n\n"+

"\t\t\t(A) Copyright Grant- Subject to the terms of this license, including the license conditions and limitations in section 3, each contributor grants you a non-exclusive, worldwide, royalty-free copyright license to reproduce its contribution, prepare derivative works of its contribution, and distribute its contribution or any derivative works that you create.\n\n"+

"\t\t\t(B) Patent Grant- Subject to the terms of this license, including the license conditions and limitations in section 3, each contributor grants you a non-exclusive, worldwide, royalty-free license under its licensed patents to make, have made, use, sell, offer for sale, import, and/or otherwise dispose of its contribution in the software or derivative works of the contribution in the software.\n\n\n"+

"\t\t\t3. Conditions and Limitations\n\n"+

"\t\t\t(A) No Trademark License- This license does not grant you rights to use any contributors’ name, logo, or trademarks.\n\n"+

"\t\t\t(B) If you bring a patent claim against any contributor over patents that you claim are infringed by the software, your patent license from such contributor to the software ends automatically.\n\n"+

"\t\t\t(C) If you distribute any portion of the software, you must retain all copyright, patent, trademark, and attribution notices that are present in the software.\n\n"+

"\t\t\t(D) If you distribute any portion of the software in source code form, you may do so only under this license by including a complete copy of this license with your distribution. If you distribute any portion of the software in compiled or object code form, you may only do so under a license that complies with this license.\n\n"+

"\t\t\t(E) The software is licensed “as-is.” You bear the risk of using it. The contributors give no express warranties, guarantees or conditions. You may have additional consumer rights under your local laws which this license cannot change. To the extent permitted under your local laws, the contributors exclude the implied warranties of merchantability, fitness for a particular purpose and non-infringement.\n\n"+
"\t\t";

		// Setting the text changes the label's size, so the scroll view is reset afterwards. This
		// makes it work out its position from the new bounds and start at the top, instead of
		// keeping an offset from the old content.
		m_scroll.ResetPosition();
	}

	/// <summary>
	/// Finds a child of obj by name and returns its UILabel. It returns null when no such child
	/// exists, and GetComponent also gives null when the child has no UILabel.
	/// </summary>
	private UILabel _GetLabel(GameObject obj, string name)
	{
		Transform trans = obj.transform.FindChild(name);
		if (trans != null)
		{
			return trans.GetComponent<UILabel>();
		}
		return null;
	}

	/// <summary>
	/// Closes through the base window with no extra cleanup.
	/// </summary>
	public override void CloseSelf()
	{
		base.CloseSelf();
	}
}
