// Stand-ins for the phone plug-ins, which are not rebuilt: the ad banner (AdvertisementHandler), the web panel
// (WebViewObject) and the native dialog (DialogManager). They keep their state, print what changes and show in the
// engine stand-in's screen listing.
using System;
using UnityEngine;

public static class AdvertisementHandler
{
	public enum AdvSize { BANNER }
	public enum AdvOrientation { HORIZONTAL }
	public enum Position { BOTTOM, CENTER_HORIZONTAL }
	public enum AnimationInType { FADE_IN }
	public enum AnimationOutType { FADE_OUT }
	public enum LevelOfDebug { LOW }

	public static string banner;
	public static bool enabled, shown;

	public static void Instantiate(string unitId, AdvSize size, AdvOrientation orientation, Position vertical, Position horizontal,
		bool isTesting, AnimationInType animationIn, AnimationOutType animationOut, LevelOfDebug levelOfDebug)
	{
		banner = $"{size} {orientation} {vertical} {horizontal}";
		Engine.Print("banner " + banner);
	}

	public static void EnableAds() => enabled = true;
	public static void ShowAds() => Show(true);
	public static void HideAds() => Show(false);

	static void Show(bool show)
	{
		if (shown != show) Engine.Print(show ? "banner shown" : "banner hidden");
		shown = show;
	}

	internal static string Describe() => $"banner {banner} {(enabled && shown ? "shown" : "hidden")}";
}

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	public string url;
	public int[] margins;
	public bool visible;

	public void Init(Action<string> cb) => callback = cb;
	public void LoadURL(string url) => this.url = url;
	public void SetMargins(int left, int top, int right, int bottom) => margins = new[] { left, top, right, bottom };
	public void SetVisibility(bool visibility) => visible = visibility;

	/// <summary>The host delivers a message from the page (click_mi, click_bc, click_sr).</summary>
	public void Deliver(string message) => callback(message);

	internal override string Describe() => $"web {url} margins {string.Join(",", margins)} {(visible ? "shown" : "hidden")}";
}

public class DialogManager
{
	/// <summary>The open dialog's message; the next tap closes it.</summary>
	public static string message;

	public void ShowSubmitDialog(string message, Action<bool> callback)
	{
		DialogManager.message = message;
		Engine.Print("dialog " + message);
	}
}
