using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own UI components as the touch reaches them. NGUI's UICamera hands a touch to
/// the touched object as the OnPress/OnClick messages; Send does what Unity's SendMessage does with
/// them (call the method of that name on each behaviour of the object).
/// </summary>
public class UiComponentTests
{
	private static void Send(GameObject go, string message, params object[] args)
	{
		foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(behaviour, args);
			}
		}
	}

	private static void Tap(GameObject go)
	{
		Send(go, "OnPress", true);
		Send(go, "OnPress", false);
		Send(go, "OnClick");
	}

	[Fact]
	public void ButtonHandlerTapRunsTheClickActionUnlessTapIsOff()
	{
		ButtonHandler handler = new GameObject("BtnOk").AddComponent<ButtonHandler>();
		int clicks = 0;
		handler.SetClickAction(() => clicks++);

		Tap(handler.gameObject);
		Assert.Equal(1, clicks);

		// UIUtility.SetButtonEnabledInChildren turns buttons off this way.
		handler.SetTapEnabled(false);
		Tap(handler.gameObject);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void ButtonHandlerLongTapRunsLongTapAndReleaseButNotTheClick()
	{
		ButtonHandler handler = new GameObject("DungeonItem").AddComponent<ButtonHandler>();
		int clicks = 0, longTaps = 0, releases = 0;
		handler.SetClickAction(() => clicks++);
		handler.SetLongTapAction(() => longTaps++);
		handler.SetReleaseLongTapAction(() => releases++);

		Send(handler.gameObject, "OnPress", true);
		// Held for a second of engine frames, past the half second that makes a long tap.
		for (int i = 0; i < 30; i++)
		{
			PlayerLoop.RunFrame();
		}
		Send(handler.gameObject, "OnPress", false);
		Send(handler.gameObject, "OnClick");

		Assert.Equal(1, longTaps);
		Assert.Equal(1, releases);
		Assert.Equal(0, clicks);
	}

	[Fact]
	public void ToggleGroupTapChecksOnlyTheTappedToggleAndCallsBothHandlers()
	{
		GameObject groupObj = new GameObject("ToggleGroup");
		MhtbToggle[] toggles = new MhtbToggle[3];
		for (int i = 0; i < toggles.Length; i++)
		{
			GameObject toggleObj = new GameObject("Toggle" + i);
			toggleObj.transform.parent = groupObj.transform;
			toggles[i] = toggleObj.AddComponent<MhtbToggle>();
		}
		// The group takes the toggles under it when it wakes, in hierarchy order.
		MhtbToggleGroup group = groupObj.AddComponent<MhtbToggleGroup>();
		int groupChanges = 0;
		group.onChange = () => groupChanges++;
		bool secondValue = false;
		EventDelegate.Add(toggles[1].onChange, () => secondValue = toggles[1].value);

		group.SetCheckIndex(0);
		Tap(toggles[1].gameObject);

		Assert.Equal(1, group.GetCheckIndex());
		Assert.False(toggles[0].value);
		Assert.True(secondValue);
		Assert.Equal(2, groupChanges);

		// Tapping the checked toggle of a group leaves it checked (a radio button).
		Tap(toggles[1].gameObject);
		Assert.True(toggles[1].value);
		Assert.Equal(2, groupChanges);
	}

	// As GemConfirmWindowCompornent buys gems: the listener waits for verification of the purchase,
	// and billing answers unpaid, so nothing ever reaches verification.
	[Fact]
	public void GemPurchaseAnswersUnpaidAndNeverReachesVerification()
	{
		GameObject go = new GameObject("GoogleIABEventListener");
		MhtbGoogleIABEventListener listener = go.AddComponent<MhtbGoogleIABEventListener>();
		listener.Initialize("gem_100");
		bool verified = false;
		listener.SetPurchaseCompleteAwaitingVerificationEvent((receipt, signature) => verified = true);

		Prime31.GoogleIAB.purchaseProduct("gem_100", "7");
		PlayerLoop.RunFrame();

		Assert.False(verified);
		Object.DestroyImmediate(go);
	}
}
