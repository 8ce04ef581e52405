/*
 * Connects an Android payment plugin to Unity. init and buy call static methods on a Java class.
 * paySuccess and payCallback each take one string and pass the result to delegates the game
 * assigns.
 */
using UnityEngine;

public class AndroidIapppay : MonoBehaviour
{
		//定义成功委托回调
		public delegate void PaySuccess ();

		public PaySuccess _paySuccess;

		//定义失败委托回调
		public delegate void PayCallback (string reason ,string txtTip);

		public PayCallback _payCallback;
	
		void Awake ()
		{
			// Gives the object a fixed name so it can be found by that name.
			gameObject.name = "IAPppayObj";
		}

		void Start ()
		{
		}


		/**
   * 当支付成功的时候调用该方法
   * @param des
   */
		public void paySuccess (string des)
		{
			if (_paySuccess != null) {
				_paySuccess ();
			}
		}

		/**
   * 当支付失败的时候调用该方法
   * @param des
   */
		public void payCallback (string des)
		{
			// des must contain at least one '_'. For example, "a_b_c" gives reason "a" and tip
			// "b", and the rest is dropped.
			string[] coms = des.Split ('_');
				
			if (_payCallback != null) {
				_payCallback (coms[0],coms [1]);
			}
		}

		//启动初始化
		public void init ()
		{
				
			using (AndroidJavaObject jb = new AndroidJavaObject ("com.ixberix.iapppaywrap.IapppayWrap")) {
				//调用android插件里的方法
					jb.CallStatic ("init");
			}
		}

		//支付相应应用或商品
		public void buy (int pID, float price, string pName, string otherInfo)
		{
			// Each payment request includes the device identifier.
			string deviceID = SystemInfo.deviceUniqueIdentifier;
			
			using (AndroidJavaObject jb = new AndroidJavaObject ("com.ixberix.iapppaywrap.IapppayWrap")) {
				//调用android插件里的方法
					jb.CallStatic ("pay", pID, price, pName, deviceID, otherInfo);
			}
		}

}
