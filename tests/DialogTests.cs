/*
 * Builds message windows, radio checkboxes and a buy window out of bare game objects, then drives
 * them by sending OnClick to the button objects, as a tap would. The helpers at the top assemble a
 * button (a collider, a child label and a UIButtonMessage) and a
 * MessageWindowModifier.ButtonTarget, whose private label and message fields are filled by
 * reflection because no scene wires them. Each test runs the engine loop briefly before any click,
 * so that start-up setup has happened first.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Dialogs, windows and settings boxes, driven as a tap drives them: OnClick sent to the button object.</summary>
public class DialogTests : EngineTest
{
	static void SetPrivate(object target, string field, object value)
	{
		// Sets a private instance field by reflection. The field must exist under exactly this
		// name on the runtime type; otherwise GetField returns null and the SetValue call throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	static GameObject Button(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<BoxCollider>();
		// The label is made a child of the button so that Target can find it with
		// GetComponentsInChildren.
		new GameObject("Label").AddComponent<UILabel>().transform.parent = go.transform;
		go.AddComponent<UIButtonMessage>();
		return go;
	}

	MessageWindowModifier.ButtonTarget Target(GameObject button, GameObject target, string function, string text, bool visible)
	{
		var t = new MessageWindowModifier.ButtonTarget { button = button, target = target, function = function, text = text, visible = visible };
		// Passing true includes inactive children, which matters here because the window is
		// deactivated before these targets are built.
		SetPrivate(t, "label", button.GetComponentsInChildren<UILabel>(true)[0]);
		SetPrivate(t, "message", button.GetComponent<UIButtonMessage>());
		return t;
	}

	[Fact]
	public void MessageWindowPointsItsButtonsAtTheConfirmDialogAndATapAnswersIt()
	{
		var confirm = new GameObject("Confirm").AddComponent<UIConfirm>();
		int yes = 0, no = 0;
		confirm.OnYes = () => yes++;
		confirm.OnNo = () => no++;

		var window = new GameObject("MessageWindow");
		var text = new GameObject("Text").AddComponent<UILabel>();
		text.transform.parent = window.transform;
		GameObject ok = Button("Ok", window.transform), accept = Button("Accept", window.transform), cancel = Button("Cancel", window.transform);
		// The window is inactive when the modifier is added, so Unity runs its Awake and OnEnable
		// only at SetActive(true) below, by which time its label and targets are set.
		window.SetActive(false);
		var modifier = window.AddComponent<MessageWindowModifier>();
		SetPrivate(modifier, "messageLabel", text);
		modifier.message = "Delete the world?";
		// Ok has no target and visible is false; the assertions below expect the modifier to hide
		// it while showing the other two with their new texts.
		modifier.ok = Target(ok, null, "", "Ok", false);
		modifier.accept = Target(accept, confirm.gameObject, "OnClickYes", "Delete", true);
		modifier.cancel = Target(cancel, confirm.gameObject, "OnClickNo", "Keep", true);

		window.SetActive(true);
		EngineLoop.Run(0.1f);
		Assert.Equal("Delete the world?", text.text);
		Assert.False(ok.activeSelf);
		Assert.Equal("Delete", accept.GetComponentInChildren<UILabel>().text);

		// Accept is wired to call OnClickYes on the confirm object, and the counts show that each
		// tap raises its callback exactly once.
		accept.SendMessage("OnClick");
		Assert.Equal(1, yes);
		cancel.SendMessage("OnClick");
		Assert.Equal(1, no);
	}

	[Fact]
	public void RadioCheckboxesUncheckEachOtherAndTheSavedOneKeepsItsStateInPrefs()
	{
		var root = new GameObject("Options");
		// Both boxes share root as their radio group, so checking one is expected to uncheck the
		// other.
		UICheckbox Box(string name, bool starts)
		{
			var go = new GameObject(name);
			go.transform.parent = root.transform;
			var cb = go.AddComponent<UICheckbox>();
			cb.radioButtonRoot = root.transform;
			cb.startsChecked = starts;
			return cb;
		}
		UICheckbox music = Box("Music", true), silence = Box("Silence", false);
		// Only Music saves, under the key music. The defaults given to GetInt below (1, then 0)
		// are the opposite of the expected values, so a key that was never written fails the
		// assertion.
		music.gameObject.AddComponent<UICheckboxSave>().key = "music";
		EngineLoop.Run(0.1f);

		silence.gameObject.SendMessage("OnClick");
		Assert.False(music.isChecked);
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		// A second click on the radio box that is already checked leaves it checked rather than
		// toggling it off.
		silence.gameObject.SendMessage("OnClick");
		Assert.True(silence.isChecked);

		music.gameObject.SendMessage("OnClick");
		Assert.True(music.isChecked);
		Assert.False(silence.isChecked);
		Assert.Equal(1, PlayerPrefs.GetInt("music", 0));
	}

	[Fact]
	public void PurchaseOpensTheBuyWindowAndBackClosesItUnpaid()
	{
		var window = new GameObject("BuyWindow");
		var scale = window.AddComponent<TweenScale>();
		scale.from = new Vector3(0.1f, 0.1f, 1f);
		scale.duration = 0.3f;
		scale.enabled = false;
		// The tween starts disabled and the window inactive. The opener's EnableThenPlay is what
		// activates the window and plays the 0.3 s scale from 0.1 up to full size.
		window.SetActive(false);

		var iap = new GameObject("IAP").AddComponent<IAP>();
		UIButtonTween Opener(string name, AnimationOrTween.Direction direction)
		{
			var t = new GameObject(name).AddComponent<UIButtonTween>();
			t.tweenTarget = window;
			t.playDirection = direction;
			t.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
			// DisableAfterReverse makes the Close tween deactivate the window once its reverse
			// play ends, which the last assertion checks.
			t.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
			return t;
		}
		iap.tapjoyBuyWindow = Opener("Open", AnimationOrTween.Direction.Forward);
		iap.tapjoyCloseWindow = Opener("Close", AnimationOrTween.Direction.Reverse);
		var back = new GameObject("Back").AddComponent<UIButtonMessage>();
		back.target = iap.gameObject;
		back.functionName = "OnBack";
		back.transform.parent = window.transform;
		EngineLoop.Run(0.1f);

		bool paid = false, failed = false;
		IAP.Purchase("diamonds", () => paid = true, () => failed = true);
		// 0.5 s covers the 0.3 s opening tween, so the scale has reached Vector3.one.
		EngineLoop.Run(0.5f);
		Assert.True(window.activeSelf);
		Assert.Equal(Vector3.one, window.transform.localScale);

		// Back sends OnBack to the IAP object; this is expected to call the failure callback, not
		// the success one, and to play the window closed.
		back.gameObject.SendMessage("OnClick");
		EngineLoop.Run(0.5f);
		Assert.True(failed);
		Assert.False(paid);
		Assert.False(window.activeSelf);
	}
}
