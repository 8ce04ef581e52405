/*
 * Runs the in-game currency shop as a single lazily created dialog that shows price and amount
 * labels for six products, takes purchases and credits the bought currency. On its first `Start`
 * it fills `iapDc` and the amount labels, then wires the `AndroidIapppay` component's success and
 * result callbacks. `buyItem` records the chosen product in `purchaseID` and starts an `iapppay`
 * payment, and `paySuccess` later reads `purchaseID` to credit `GData`. The Unity IAP listener
 * methods do the same crediting through `purchaseSuccess`. Every callback path ends in
 * `hideLoading`, which stops the looping wait-text tween that `showLoading` started.
 */
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPDialog : MonoBehaviour, IStoreListener {
	private IStoreController controller;
	private IExtensionProvider extensions;

	/// <summary>
	/// Per-product table keyed "item1" to "item6": "value" is the currency amount credited, "usd"
	/// is parsed for the analytics transaction, and "iapppay" and "cn" become the product number
	/// and price sent to `iapppay.buy`. The other keys are not read in this class.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> iapDc =
	    new Dictionary<string, Dictionary<string, string>> ();
	private static IAPDialog _intc;

	public GameObject[] itemList;
	public GameObject waitObj;
	public Text fsTxt;


	/// <summary>
	/// Set by `buyItem` and read by `paySuccess`, so a second `buyItem` before the payment callback
	/// arrives changes which product gets credited.
	/// </summary>
	private string purchaseID;
	//@IAPPpay
	private AndroidIapppay iapppay;

	public static IAPDialog intc {
		get {
			if (_intc == null) {
				// The prefab is instantiated inactive, so Unity runs `Start` (and `initIAP`) only
				// once `show` first activates it, not on this access.
				GameObject temp = Resources.Load<GameObject> ("IAPDialog");
				GameObject o = Instantiate<GameObject> (temp); //注意此处，实例化的对象是temp  
				o.SetActive (false);
				_intc = o.GetComponent<IAPDialog> ();
			}
			return _intc;
		}
	}

	public void show (Transform parent = null) {
		if (parent != null) {
			transform.SetParent (parent);
		}
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		gameObject.SetActive (true);

		// `From()` plays from half scale back to the scale of one set above, and `OutBack` gives a
		// slight overshoot.
		gameObject.transform.DOScale (new Vector3 (0.5f, 0.5f, 1), 0.3f).From ().SetEase (Ease.OutBack);

		fsTxt.text = GData.fixMoney;

		// "nil" when shown without a parent, "over" when the parent is named gameOverPanel, and
		// "gear" for any other parent, such as the `UIFateGear` panel.
		string from = "nil";
		if (parent != null) {
			if (parent.gameObject.name == "gameOverPanel") {
				from = "over";
			}
			else {
				from = "gear";
			}
		}

		Analytics.CustomEvent ("openIAP",
			new Dictionary<string, object> {
				{"from", from},
				{"d", GData.deadCount},
				{"maxd", GData.maxDays}
			});
	}

	public void hide () {
		gameObject.SetActive (false);
		SoundMgr.instance.playEft ("sfx/btn", false,1,1);
	}


	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
		this.controller = controller;
		this.extensions = extensions;
		Debug.Log ("IAP OnInitialized");

		// Price labels are matched by GameObject name, so each shop item object must be named
		// exactly like a product id ("item1" and so on) to get its localized price.
		foreach (Product item in controller.products.all) {
			Debug.Log (item.metadata.localizedTitle + " : " + item.metadata.localizedPriceString);
			for (int i = 0; i < itemList.Length; i++) {
				if (itemList[i].name == item.definition.id) {
					itemList[i].transform.FindChild ("price/txt").GetComponent<Text> ().text =
						item.metadata.localizedPriceString;
				}
			}
		}
		hideLoading ();
	}

	public void OnInitializeFailed (InitializationFailureReason error) {
		Debug.Log ("IAP OnInitializeFailed" + error.ToString ());
		hideLoading ();
	}

	/*
 * 交易失败触发事件
 */
	public void OnPurchaseFailed (Product i, PurchaseFailureReason p) {
		Debug.Log ("IAP OnPurchaseFailed" + i.metadata.localizedTitle + " reason:" + p.ToString ());
		hideLoading ();
	}

	/*
 * 交易成功触发事件
 */
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e) {
		purchaseSuccess (e.purchasedProduct.definition.id);
		Analytics.Transaction (
			e.purchasedProduct.definition.id,
			decimal.Parse (iapDc[e.purchasedProduct.definition.id]["usd"], CultureInfo.InvariantCulture),
			"USD");
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Needs a scene object named "IAPppayObj" with an `AndroidIapppay` component, and `Find` then
	/// `GetComponent` fail if it is absent.
	/// </summary>
	void Start () {
		initIAP ();

		//@IAPPpay
		GameObject temp = GameObject.Find ("IAPppayObj");
		iapppay = temp.GetComponent<AndroidIapppay> ();
		iapppay.init ();
		iapppay._paySuccess = paySuccess;
		iapppay._payCallback = payCallback;
	}

	/// <summary>
	/// Uses `purchaseID` from the last `buyItem`. For "item2" it adds 150 and refreshes the shop's
	/// currency text.
	/// </summary>
	void paySuccess () {
		hideLoading ();
		GData.hasIAP = true;
		GData.addMoney (float.Parse (iapDc[purchaseID]["value"]));
		fsTxt.text = GData.fixMoney;
	}

	//reason,success or falsed
	void payCallback (string reason, string tip) { //支付回调函数
		hideLoading ();
	}

	/// <summary>
	/// Registers six consumables, each with the same store id for both the Apple and Google stores,
	/// then hands the builder to `UnityPurchasing.Initialize` with this dialog as the listener for
	/// the callbacks above.
	/// </summary>
	void setupIAP () {
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		var ids = new IDs {
			{ "com.quanera.drawcardlife.item1",
				"AppleAppStore"
			},
			{ "com.quanera.drawcardlife.item1",
				"GooglePlay"
			},
		};
		//注册产品
		builder.AddProduct ("item1", ProductType.Consumable, ids);

		var ids2 = new IDs {
			{ "com.quanera.drawcardlife.item2",
				"AppleAppStore"
			},
			{ "com.quanera.drawcardlife.item2",
				"GooglePlay"
			}
		};
		//注册产品
		builder.AddProduct ("item2", ProductType.Consumable, ids2);

		var ids3 = new IDs {
			{ "com.quanera.drawcardlife.item3",
				"AppleAppStore"
			},
			{ "com.quanera.drawcardlife.item3",
				"GooglePlay"
			}
		};
		//注册产品
		builder.AddProduct ("item3", ProductType.Consumable, ids3);

		var ids4 = new IDs {
			{ "com.quanera.drawcardlife.item4",
				"AppleAppStore"
			},
			{ "com.quanera.drawcardlife.item4",
				"GooglePlay"
			}
		};
		//注册产品
		builder.AddProduct ("item4", ProductType.Consumable, ids4);

		var ids5 = new IDs {
			{ "com.quanera.drawcardlife.item5",
				"AppleAppStore"
			},
			{ "com.quanera.drawcardlife.item5",
				"GooglePlay"
			}
		};
		//注册产品
		builder.AddProduct ("item5", ProductType.Consumable, ids5);

		var ids6 = new IDs {
			{ "com.quanera.drawcardlife.item6",
				"AppleAppStore"
			},
			{ "com.quanera.drawcardlife.item6",
				"GooglePlay"
			}
		};
		//注册产品
		builder.AddProduct ("item6", ProductType.Consumable, ids6);

		UnityPurchasing.Initialize (this, builder);

	}

	void initIAP () {
		Debug.Log ("initIAP");
		iapDc["item1"] = new Dictionary<string, string> () {
			{ "gc", "com.quanera.drawcardlife.item1" },
			{ "value", "60" },
			{ "usd", "0.99" },
			{ "iapppay","1"},
			{ "cn","2"},
			{ "gp","com.quanera.dcl.item1"}
		};
		iapDc["item2"] = new Dictionary<string, string> () {
			{ "gc", "com.quanera.drawcardlife.item2" },
			{ "value", "150" },
			{ "usd", "1.99" },
			{ "iapppay","2"},
			{ "cn","5"},
			{ "gp","com.quanera.dcl.item2"}
		};
		iapDc["item3"] = new Dictionary<string, string> () {
			{ "gc", "com.quanera.drawcardlife.item3" },
			{ "value", "700" },
			{ "usd", "4.99" },
			{ "iapppay","3"},
			{ "cn","20"},
			{ "gp","com.quanera.dcl.item3"}
		};
		iapDc["item4"] = new Dictionary<string, string> () {
			{ "gc", "com.quanera.drawcardlife.item4" },
			{ "value", "2000" },
			{ "usd", "9.99" },
			{ "iapppay","4"},
			{ "cn","40"},
			{ "gp","com.quanera.dcl.item4"}
		};
		iapDc["item5"] = new Dictionary<string, string> () {
			{ "gc", "com.quanera.drawcardlife.item5" },
			{ "value", "12000" },
			{ "usd", "49.99" },
			{ "iapppay","5"},
			{ "cn","200"},
			{ "gp","com.quanera.dcl.item5"}
		};
		iapDc["item6"] = new Dictionary<string, string> () {
			{ "gc", "com.quanera.drawcardlife.item6" },
			{ "value", "26000" },
			{ "usd", "99.99" },
			{ "iapppay","6"},
			{ "cn","400"},
			{ "gp","com.quanera.dcl.item6"}
		};

		// Labels follow array order, so `itemList[0]` shows the "item1" value. More than six
		// entries would ask for a missing key such as "item7" and throw.
		for (int i = 0; i < itemList.Length; i++) {
			Text t = itemList[i].transform.FindChild ("Text").GetComponent<Text> ();
			t.text = string.Format (LocalizationManager.GetTermTranslation ("fatesand2"), iapDc["item" + (i + 1)]["value"]);
		}

		hideLoading ();
	}

	private void purchaseSuccess (string id) {
		hideLoading ();
		GData.hasIAP = true;

		GData.addMoney (float.Parse (iapDc[id]["value"]));
		fsTxt.text = GData.fixMoney;
	}

	public void buyItem (string id) {
		Debug.Log (id);
		purchaseID = id;

		showLoading ();
		// For "item3" this sends product number 3 and price 20, with a description ending in
		// "700".
		int pID = int.Parse (iapDc[id]["iapppay"]);
		float price = float.Parse (iapDc[id]["cn"]);
		iapppay.buy (pID, price, "命运之沙 " + iapDc[id]["value"], "dcl");
		SoundMgr.instance.playEft ("sfx/btn", false,1,1);
	}

	private void showLoading () {
		waitObj.SetActive (true);
		string txt = LocalizationManager.GetTermTranslation ("loading");

		// Retypes the localized loading text over two seconds and repeats forever (`SetLoops(-1)`)
		// until `hideLoading` kills the tween.
		waitObj.transform.GetChild (0).GetComponent<Text> ()
			.DOText (txt, 2, true, ScrambleMode.None, null)
			.SetEase (Ease.Linear)
			.SetLoops (-1); //设置在两秒内播放完整个动画 

	}

	/// <summary>
	/// Deactivates the overlay and kills its text tween so the infinite loop does not keep running
	/// while hidden.
	/// </summary>
	private void hideLoading () {
		waitObj.SetActive (false);
		waitObj.transform.GetChild (0).GetComponent<Text> ().DOKill ();
	}
}
