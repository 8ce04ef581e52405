// Stand-ins for the engine's service bridges: Analytics (logs what it is given), Social (a plain
// sign-in and leaderboard service that answers on a later frame), Purchasing (the app store: it
// answers that it is unavailable) and AndroidJavaObject (the bridge to Java classes, here to the
// stand-ins in this folder).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			string s = "";
			foreach (KeyValuePair<string, object> p in eventData) {
				s += " " + p.Key + "=" + p.Value;
			}
			Debug.Log ("Analytics event " + customEventName + ":" + s);
		}

		public static void Transaction (string productId, decimal amount, string currency)
		{
			Debug.Log ("Analytics transaction " + productId + " " + amount + " " + currency);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string userID { get; }
		string formattedValue { get; }
		DateTime date { get; }
	}

	public interface ILocalUser
	{
		void Authenticate (Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class Score : IScore
		{
			public string board;
			public string userID { get; set; }
			public string formattedValue { get; set; }
			public DateTime date { get; set; }
		}

		class LocalUser : ILocalUser
		{
			public void Authenticate (Action<bool> callback)
			{
				Host.nextFrame (() => callback (true));
			}
		}

		static List<Score> scores = new List<Score> ();
		// What the service holds: each achievement's reported percentage, and the UI it showed last.
		public static Dictionary<string, double> progress = new Dictionary<string, double> ();
		public static string shownUI;

		public static ILocalUser localUser = new LocalUser ();

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			scores.Add (new Score { board = board, userID = "localUser", formattedValue = score.ToString (), date = DateTime.Now });
			Host.nextFrame (() => callback (true));
		}

		public static void ReportProgress (string achievementID, double progressValue, Action<bool> callback)
		{
			progress [achievementID] = progressValue;
			Host.nextFrame (() => callback (true));
		}

		public static void LoadScores (string board, Action<IScore[]> callback)
		{
			IScore[] found = scores.FindAll (s => s.board == board).ToArray ();
			Host.nextFrame (() => callback (found));
		}

		public static void ShowAchievementsUI ()
		{
			shownUI = "achievements";
			Debug.Log ("Social: achievements shown");
		}

		public static void ShowLeaderboardUI ()
		{
			shownUI = "leaderboard";
			Debug.Log ("Social: leaderboard shown");
		}

		internal static void reset ()
		{
			scores.Clear ();
			progress.Clear ();
			shownUI = null;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		Type javaClass;

		public AndroidJavaObject (string className, params object[] args)
		{
			// The class name must name a .NET type in this assembly, and a missing one throws; the
			// constructor arguments are ignored, whereas Unity creates a Java object through JNI.
			javaClass = typeof (AndroidJavaObject).Assembly.GetType (className, true);
		}

		public void CallStatic (string methodName, params object[] args)
		{
			// Only a public static method of that .NET type is called, by reflection, where Unity
			// calls a static Java method.
			javaClass.GetMethod (methodName).Invoke (null, args);
		}

		/// <summary>
		/// This Dispose releases nothing, whereas Unity's frees the Java reference.
		/// </summary>
		public void Dispose ()
		{
		}
	}
}

namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum ProductType
	{
		Consumable
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed (InitializationFailureReason error);

		void OnPurchaseFailed (Product i, PurchaseFailureReason p);

		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
	}

	public class ProductCollection
	{
		public Product[] all;
	}

	public class ProductMetadata
	{
		public string localizedTitle, localizedPriceString;
	}

	public class ProductDefinition
	{
		public string id;
	}

	public class Product
	{
		public ProductMetadata metadata = new ProductMetadata ();
		public ProductDefinition definition = new ProductDefinition ();
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class IDs : IEnumerable
	{
		Dictionary<string, string> ids = new Dictionary<string, string> ();

		public void Add (string id, string store)
		{
			ids [store] = id;
		}

		public IEnumerator GetEnumerator ()
		{
			return ids.GetEnumerator ();
		}
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance ()
		{
			return new StandardPurchasingModule ();
		}
	}

	public class ConfigurationBuilder
	{
		public static ConfigurationBuilder Instance (StandardPurchasingModule module)
		{
			return new ConfigurationBuilder ();
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs)
		{
			// The product and its store IDs are dropped and the same builder is returned, whereas
			// Unity IAP adds the product to the configuration.
			return this;
		}
	}

	// The app store: a billing service, so it answers that purchasing is unavailable.
	public static class UnityPurchasing
	{
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			Host.nextFrame (() => listener.OnInitializeFailed (InitializationFailureReason.PurchasingUnavailable));
		}
	}
}

namespace com.ixberix.iapppaywrap
{
	// Stand-in for the payment SDK's Java class: a billing service, so a payment is not made. It
	// answers on a later frame through UnitySendMessage to IAPppayObj. Only a test's own call to
	// approveNextPayment makes the next payment go through.
	public static class IapppayWrap
	{
		static bool approved;

		public static void approveNextPayment ()
		{
			approved = true;
		}

		public static void init ()
		{
		}

		public static void pay (int id, float price, string name, string deviceID, string otherInfo)
		{
			bool paid = approved;
			approved = false;
			UnityEngine.Host.nextFrame (() => {
				UnityEngine.GameObject o = UnityEngine.GameObject.Find ("IAPppayObj");
				if (o != null) {
					o.SendMessage (paid ? "paySuccess" : "payCallback", paid ? "paid" : "unpaid_payment not made");
				}
			});
		}

		internal static void reset ()
		{
			approved = false;
		}
	}
}
