// Stand-ins for the Android native plug-in (Singleton<T>, analytics, in-app billing, messages and dialogs,
// the Google Play connection, leaderboards and achievements, social share) and for the Appodeal ads SDK.
// Each prints what a person would see, or what would leave the phone. Billing answers unpaid: set-up and
// inventory succeed with nothing bought, and every purchase fails unless a test itself marks the product paid.
// Google Play sign-in and ads are plain stand-ins that succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : new()
	{
		static T instance;
		public static T Instance { get { return instance == null ? (instance = new T()) : instance; } }
	}
}

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
	public void SendView(string view) { Engine.Print("analytics: view " + view); }
	public void SendEvent(string category, string action, string label, long value)
	{
		Engine.Print("analytics: event " + category + (action != "" ? " / " + action : "") + (label != "" ? " / " + label : "") + (value != 0 ? " = " + value : ""));
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> Products = new List<GooglePurchaseTemplate>();
	public bool IsProductPurchased(string sku) { return Products.Exists(p => p.SKU == sku); }
}

public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionBillingSetupFinished, ActionProductPurchased, ActionProductConsumed, ActionRetrieveProducsFinished;
	public AndroidInventory Inventory = new AndroidInventory();
	readonly HashSet<string> paid = new HashSet<string>();

	// For a test's own use only: the next purchase of this product is paid.
	public void MarkPaid(string sku) { paid.Add(sku); }

	static BillingResult Result(bool ok, string message, string sku = null)
	{
		return new BillingResult { isSuccess = ok, response = ok ? 0 : 1, message = message, purchase = sku == null ? null : new GooglePurchaseTemplate { SKU = sku } };
	}

	public void LoadStore() { Engine.Later(() => ActionBillingSetupFinished?.Invoke(Result(true, "Billing set up"))); }
	public void RetrieveProducDetails() { Engine.Later(() => ActionRetrieveProducsFinished?.Invoke(Result(true, "Inventory retrieved"))); }

	public void Purchase(string sku)
	{
		Engine.Print("purchase asked: " + sku);
		bool ok = paid.Remove(sku);
		if (ok) Inventory.Products.Add(new GooglePurchaseTemplate { SKU = sku });
		Engine.Later(() =>
		{
			Engine.Print(ok ? "purchase paid: " + sku : "purchase refused: " + sku + " (not paid)");
			ActionProductPurchased?.Invoke(Result(ok, ok ? "Paid" : "Not paid", sku));
		});
	}

	public void Consume(string sku)
	{
		Inventory.Products.RemoveAll(p => p.SKU == sku);
		Engine.Later(() => ActionProductConsumed?.Invoke(Result(true, "Consumed", sku)));
	}
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Engine.Print("message: " + title + " - " + message);
		return new AndroidMessage();
	}
}

public enum AndroidDialogResult { YES, NO }

// A yes/no dialog that waits for the player's answer.
public class AndroidDialog
{
	public static AndroidDialog Open;
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidDialog Create(string title, string message)
	{
		Engine.Print("dialog: " + title + " - " + message + " [yes/no]");
		return Open = new AndroidDialog();
	}

	public void Answer(AndroidDialogResult result)
	{
		Open = null;
		ActionComplete?.Invoke(result);
	}
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	public void Connect()
	{
		Engine.Later(() =>
		{
			State = GPConnectionState.STATE_CONNECTED;
			Engine.Print("google play: connected");
			ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
		});
	}
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	public void SubmitScoreById(string leaderboardId, long score) { Engine.Print("score submitted: " + leaderboardId + " " + score); }
	public void ShowAchievementsUI() { Engine.Print("achievements shown"); }
	public void UnlockAchievementById(string achievementId) { Engine.Print("achievement unlocked: " + achievementId); }
}

public static class AndroidSocialGate
{
	/// <summary>
	/// This only prints a line and ignores packageNamePattern; no share chooser opens, unlike the
	/// Android share intent.
	/// </summary>
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Engine.Print("share: " + caption + " - " + message + (texture != null ? " (with screenshot)" : ""));
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoFinished(double amount, string name);
	}
}

namespace AppodealAds.Unity.Api
{
	// The ads SDK: every ad is "shown" at once, and a rewarded video always plays to its end.
	public static class Appodeal
	{
		public const int INTERSTITIAL = 3, BANNER = 4, BANNER_BOTTOM = 8, BANNER_TOP = 16, REWARDED_VIDEO = 128, MREC = 256;
		static AppodealAds.Unity.Common.IRewardedVideoAdListener listener;
		static readonly HashSet<int> showing = new HashSet<int>();

		static string Name(int type)
		{
			switch (type)
			{
				case INTERSTITIAL: return "interstitial";
				case BANNER_BOTTOM: return "banner at the bottom";
				case BANNER_TOP: return "banner at the top";
				case REWARDED_VIDEO: return "rewarded video";
				case MREC: return "rectangle banner";
				default: return "banner";
			}
		}

		public static void initialize(string appKey, int adTypes) { }
		public static void setRewardedVideoCallbacks(AppodealAds.Unity.Common.IRewardedVideoAdListener rewardedVideoListener) { listener = rewardedVideoListener; }

		public static bool show(int adTypes)
		{
			if (adTypes == BANNER_BOTTOM || adTypes == BANNER_TOP)
			{
				if (!showing.Add(BANNER)) return true;
			}
			else if (adTypes == MREC && !showing.Add(MREC)) return true;
			Engine.Print("ad shown: " + Name(adTypes));
			// The reward always arrives at the start of the next frame as amount 1 named "reward",
			// whatever reward the real placement would give.
			if (adTypes == REWARDED_VIDEO) Engine.Later(() => listener?.onRewardedVideoFinished(1, "reward"));
			return true;
		}

		public static void hide(int adTypes)
		{
			if (showing.Remove(adTypes)) Engine.Print("ad hidden: " + Name(adTypes));
		}
	}
}
