/*
 * Shows a sub-menu window with the saved login ID and the user's paid and free magic stone counts.
 * Show opens the window prefab and returns its component, and Start fills the labels once from the
 * game user data.
 */
using UnityEngine;

public class BreakdownOfWindow : SubMenuWindow
{
	public UILabel m_purchaseNum;
	public UILabel m_freeNum;
	public UILabel m_loginIdNum;

	//---------------------------------------------
	public static BreakdownOfWindow Show()
	{
		string prefabName = "Scene/Option/BreakdownOfWindow";
		var obj = SubMenuBase.ShowWindow(prefabName);
		return obj.GetComponent<BreakdownOfWindow>();
	}

	public override void Start()
	{
		base.Start();
		// The title comes from a text ID and shows no hint. When there is no user data, every
		// label keeps its prefab text, and each label is skipped when it is not assigned.
		SetTitle("IDC_TEXT_0000166", MenuDefine.HINT_TYPE.HINT_TYPE_NONE);

		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		GameUserData gameUserData = gameDataManager.GetUserData();
		if (gameUserData != null)
		{    
            if (m_loginIdNum != null)
            {
                string loginId = SaveDataUtility.GetString("LoginId", string.Empty);
                m_loginIdNum.text = loginId;
            }
            if (m_purchaseNum != null)
            {
                // The "#,0" format adds group separators and no decimals, so 1234567 shows as
                // "1,234,567" and 0 shows as "0".
                m_purchaseNum.text = gameUserData.chargeMagicStone.ToString("#,0");
            }
            if (m_freeNum != null)
            {
                m_freeNum.text = gameUserData.freeMagicStone.ToString("#,0");
            }
        }
	}

	public override void Update()
	{
		base.Update();
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}
}
