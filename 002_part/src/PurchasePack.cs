/*
 * Sells a diamond pack. On purchase it builds an order ID from the current date, time and
 * displayed price, then passes the order as JSON to the Android activity's pay method. If the
 * device is offline, it asks the activity to show its network tip instead. When the store reports
 * completion, the receipt's RSA signature is checked before diamonds are awarded, analytics and
 * A/B goals are tracked and premium status is activated. Awake sets the static instance and Start
 * sets the Java activity handle, so both must run before Purchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using fastJSON;
using Unibill.Impl;
using UnityEngine;

public class PurchasePack : PurchaseIAP {



    public UILabel countLabel;
    
    public int diamondCount;

    public NumberExperiment number;

    /// <summary>
    /// Holds whichever PurchasePack ran Awake last; Instance returns it.
    /// </summary>
    public static PurchasePack _instance;

    public string orderId = string.Empty;

    /// <summary>
    /// Handles to Unity's Android player class and its current activity, filled in Start and used
    /// by every Java call below.
    /// </summary>
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    void Awake()
    {
        _instance = this;
        
    }

	void Start ()
	{
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

	}

    public static PurchasePack Instance
    {
        get{ return _instance;}
    }

    bool verifyReceipt(PurchaseEvent receipt, int diamondCount)
    {
        Dictionary<string, object> receiptJson = (Dictionary<string, object>)MiniJSON.jsonDecode(receipt.Receipt);

        string publicKeyInXMLFormat = "<RSAKeyValue><Modulus>YOUR_STORE_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        // The receipt JSON must carry string fields named json and signature; a missing key throws
        // here instead of returning false.
        bool wasSigned = verify((string) receiptJson["json"], (string) receiptJson["signature"], publicKeyInXMLFormat);

        if (!wasSigned)
        {
            // A bad signature flags the player as a pirate, which later suppresses revenue
            // tracking in OnPurchaseCompleted, and logs the pack id and local price.
            P.SetPirate();
            Analytics.LogEvent("Pirated Purchase", new string[]{
                "pack:" + receipt.PurchasedItem.Id,
                "price:" + receipt.PurchasedItem.priceInLocalCurrency
            });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks a base64 RSA signature over the UTF-8 bytes of message using SHA-1 and the key in XML
    /// form. Any failure, such as malformed base64 or key XML, is logged and yields false.
    /// </summary>
    public static bool verify(string message, string base64Signature, string publicKey)
    {
        bool verified = false;
        try
        {
            RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
            RSA.FromXmlString(publicKey);

            var signedData = Convert.FromBase64String(base64Signature);

            SHA1Managed shaObj = new SHA1Managed();
            var originalData = Encoding.UTF8.GetBytes(message);

            verified = RSA.VerifyData(originalData, shaObj, signedData);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
        
        return verified;
    }

    protected override void OnEnable()
    {
        // Shows the pack size before the base class enables, so the label is current whenever the
        // pack appears.
        countLabel.text = diamondCount.ToString();
        base.OnEnable();
    }

    protected override void Purchase()
    {
        

        Debug.Log("-----------------------DDDD ClickPayItem");
        base.Purchase();

        // Strips the slashes from the short date. With an eight-digit month-day-year result,
        // Substring(4) takes the year and Remove(4) the month and day, so the ID leads with the
        // year. The exact layout follows the device culture.
        var b = System.DateTime.Now.ToShortDateString().ToString().Replace("/", string.Empty);
        var year = b.Substring(4);
        var month = b.Remove(4);

        // TimeOfDay prints as hh:mm:ss plus a fraction; removing the colons and keeping six
        // characters gives hhmmss.
        var aa = System.DateTime.Now.TimeOfDay.ToString().Replace("/", string.Empty);
        var bb = aa.Replace(":", string.Empty);
        var cc = bb.Remove(6);

        var dd = year + month + cc;

        var productDesc = "钻石";
        var productdevelopers = "Example Studio";

        var productName = countLabel.text.ToString() + "钻石";
        // Price text minus its first character, e.g. a one-character symbol followed by 6 gives 6.
        var money = priceLabel.text.ToString().Substring(1);

        // Pads the price to six digits after the timestamp: 6 becomes 000006, 30 becomes 000030
        // and 128 becomes 000128. A price four or more characters long leaves orderId as it was
        // from the previous purchase, or empty.
        if(money.Length == 1)
        {
            orderId = dd + "00000" + money;
        }
        else if(money.Length == 2)
        {
            orderId = dd + "0000" + money;
        }
        else if(money.Length == 3)
        {
            orderId = dd + "000" + money;
        }
         
        this.StratStvPay(productDesc, productdevelopers, productName, money, orderId);
    }


    public void StratStvPay(string productDesc, string productdevelopers, string productName, string money, string orderId)
    {
        Debug.Log("---------------------DDDD StratStvPay");

		// Offline: asks the activity to show its no-network tip on the Android UI thread, and no
		// payment is started.
		if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("---------------------DDDD No NetWork");
            //在非主线程切换的代码
            jo.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                jo.Call("shownettip");
            }));
		}
		else
		{
            Debug.Log("---------------------DDDD Have NetWork");
			StartCoroutine(this.PayForXY( productDesc,  productdevelopers, productName, money, orderId));
		}
        
    }

    /// <summary>
    /// Packs the order fields into indented JSON and hands it to the activity's pay method on the
    /// UI thread; the one-second wait only ends the coroutine.
    /// </summary>
    public IEnumerator PayForXY(string productDesc, string productdevelopers, string productName, string money, string orderId)
    {
        Debug.Log("---------------------DDDD CollectPayInfo");

        Dictionary<string,string> dic=new Dictionary<string,string>();
        dic.Add("productdesc", productDesc);
        dic.Add("productdevelopers", productdevelopers);
        dic.Add("productname", productName);

        dic.Add("orderId", orderId);

        dic.Add("totalMoney", money);

        string payInfo = fastJSON.JSON.Instance.ToJSON(dic, true);

        Debug.Log("---------------------DDDD payInfo" + payInfo);

		jo.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            Debug.Log("---------------------DDDD Call Java pay()");
			jo.Call("pay",payInfo);
		}));

        yield return new WaitForSeconds(1);
    }

    protected override void OnDisable()
    {
        if (number != null)
            number.Deactivate();
       base.OnDisable();
    }

    protected override void OnPurchaseCompleted(PurchaseEvent receipt)
    {
        // Every pack instance receives every completion event, so only the one whose sku matches
        // reacts.
        if(receipt.PurchasedItem.Id!=sku)
            return;//Purchaised item is not of type this script is added to

        if (!verifyReceipt(receipt, diamondCount))
            return;

        Analytics.LogEvent("Purchase Pack", new string[]{
            "pack:" + receipt.PurchasedItem.Id,
            "price:" + receipt.PurchasedItem.priceInLocalCurrency
        });

		// process the purchased item
		DiamondManager.Award(diamondCount);

		// For non-pirate players only, revenue goals are sent in hundredths of the local price,
		// e.g. 4.99 becomes 499. The number experiment records a goal only once its variant has
		// initialised, and the ShowAds object is optional.
		if(!P.IsPirate()) {
			// track purchase completion for different packs
			int price =(int)(receipt.PurchasedItem.priceInLocalCurrency*100);
			if (number.Variant != null && number.Variant.DidInit)
				number.Variant.TrackGoal("Cash", price);

			var showAds = GameObject.FindGameObjectWithTag ("ShowAds");
			if (showAds != null)
				showAds.GetComponent<ABTestingVariant>().TrackGoal("Cash", price);
		}

        // show that the user is no longer advertised to
        IfPremium.Activate();
	}
}
