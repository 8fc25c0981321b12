/*
 * Sells consumable products through Unity IAP on Google Play and hands purchase receipts to the
 * game server. Awake registers every product id and starts initialization. OnInitialized stores
 * the controller and extension provider in static fields, which IsInitialized checks before any
 * purchase. BuyProductIDCall records the caller's callback and server code and starts the
 * purchase; ProcessPurchase or OnPurchaseFailed later reports the outcome through that callback.
 * Without a callback, PurchaseCallBackResultEx sends the receipt to the server and saves a backup
 * in receipt.sav for resending. Purchases stay pending until ConfirmPending is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;
using System.IO;

public class InAppPurchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// how is true on success; receipt holds the store receipt on success and a failure message
	/// otherwise; code is the server code, or -1 when unknown.
	/// </summary>
	public delegate void PurchaseCallBack(bool how, string receipt, string productId, long code);

	public UILabel label;

	/// <summary>
	/// These are static, so they outlive this component; both are set only by OnInitialized.
	/// </summary>
	private static IStoreController storeController;
	private static IExtensionProvider extensionProvider;

	PurchaseCallBack callBackTemp;

	/// <summary>
	/// Server code of the purchase in progress, passed back to the callback by ProcessPurchase and
	/// OnPurchaseFailed.
	/// </summary>
	long TempBuyCode = -1;

	/// <summary>
	/// While true, ProcessPurchase returns Pending and remembers the product so ConfirmPending can
	/// finish it later.
	/// </summary>
	bool usePendingMode = true; // true is peding.
	
	/// <summary>
	/// When false, the receipt.sav methods do nothing and CheckSaveReceipt reports no file.
	/// </summary>
	bool useBackUpReceipt = true;

	/// <summary>
	/// Set once BuyProductIDCall has started a purchase, so a second call returns without doing
	/// anything; it is cleared when that purchase ends or fails.
	/// </summary>
	bool isBuy = false;
	/// <summary>
	/// Counts resends of the saved receipt; RestorePurchaseSaveFile resends only while it is 0 and
	/// deletes the file on the next call.
	/// </summary>
	int reCheckSave = 0;

	/// <summary>
	/// Shape of the receipt JSON string; PurchaseCallBackResultEx reads only Payload, which is what
	/// gets sent to the server.
	/// </summary>
	[Serializable]
	public class ReceiptData
	{
		public string Store = string.Empty;
		public string TransactionID = string.Empty;
		public string Payload = string.Empty;
	}

	[Serializable]
	public class ReceiptDataIos
	{
		public string Store = string.Empty;
		public string TransactionID = string.Empty;
		public string Payload = string.Empty;
		public string vendorIdentifier = string.Empty;
	}

	[Serializable]
	public class ReceiptSave
	{
		public long code = 0;
		public string id = string.Empty;
		public string Receipt = string.Empty;
	}

	/// <summary>
	/// Last purchased product, kept for ConfirmPending while pending mode is on.
	/// </summary>
	private Product TempProduct;
	// Server Code Mathcing

	private long[] InappCode = new long[]
	{
		640005,
		640006,
		640007,
		640008,
		640009,
		640010,
		640011,
		640012,
		640013,
		640001,
		640002,
		640003,
		640004,
		640014,
		640015,

		610001,
		610002,
		610003,
		610004,
		610005,
		610006,
		610007,
		610008,
		610009,
		640016,
		640028,

		640017,
		640018,
		640019,
		640020,
		640021,
		640022,
		640029,
		640024,
		640025,
		640026,
		640027,
		640023,
		640030,
		640031,
		640032
	};

	/// <summary>
	/// Store product ids, index-aligned with InappCode. Both arrays hold 41 entries, and the code
	/// at index i belongs to the id at index i, so purchase2 maps to 640006 and purchase10 to
	/// 640001. Reordering one array without the other changes every lookup.
	/// </summary>
	private string[] productId_aos = new string[]
	{
		"purchase1",
		"purchase2",
		"purchase3",
		"purchase4",
		"purchase5",
		"purchase6",
		"purchase7",
		"purchase8",
		"purchase9",
		"purchase10",
		"purchase11",
		"purchase12",
		"purchase13",
		"purchase14",
		"purchase15",

		"purchase16",
		"purchase17",
		"purchase18",
		"purchase19",
		"purchase20",
		"purchase21",
		"purchase22",
		"purchase23",
		"purchase24",
		"purchase25",
		"purchase26",

		"purchase27",
		"purchase28",
		"purchase29",
		"purchase30",
		"purchase31",
		"purchase32",
		"purchase33",
		"purchase34",
		"purchase35",
		"purchase36",
		"purchase37",
		"purchase38",
		"purchase39",
		"purchase40",
		"purchase41"
	};

	public static InAppPurchaser instance = null;

	public static InAppPurchaser Get()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;

		InitializePurchasing();
	}

	void Update()
	{

	}

	public bool IsInitialized()
	{
		return (storeController != null && extensionProvider != null);
	}

	public void InitializePurchasing()
	{
		Debug.Log("[iap]InitializePurchasing");
		if (IsInitialized())
		{
			return;
		}

		var module = StandardPurchasingModule.Instance();
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

		for (int i = 0; i < productId_aos.Length; i++)
		{
			builder.AddProduct(productId_aos[i], ProductType.Consumable, new IDs
				{
					{productId_aos[i], GooglePlay.Name}
				}
			);
		}

		// Initialization finishes asynchronously in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
		Debug.Log("[iap]InitializePurchasing end");
	}

	public void ShowToast(string msg)
	{
	}

	public void BuyProductID(string productId)
	{
		try
		{
			if (IsInitialized())
			{
				// Clearing the callback makes ProcessPurchase send the receipt through
				// PurchaseCallBackResultEx instead.
				callBackTemp = null;
				Product product = storeController.products.WithID(productId);

				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("[iap]Purchasing product asychronously: '{0}'", product.definition.id));

					if ((null == DataManager.Instance))
					{
						storeController.InitiatePurchase(product, "none");
						Debug.Log("[iap] DataManager.Instance is null");
					}
					else
					{
						// The login session id is passed as the purchase payload; "none" is used
						// when no DataManager exists.
						storeController.InitiatePurchase(product, DataManager.Instance.m_RecvLoginData.m_strSessionID);
						Debug.Log("[iap] DataManager.Instance =" + DataManager.Instance.m_RecvLoginData.m_strSessionID);
					}
				}
				else
				{
					Debug.Log("[iap]BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log("[iap]BuyProductID FAIL. Not initialized.");
			}
		}
		catch (Exception e)
		{
			Debug.Log("[iap]BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}

	public void BuyProductIDCall(long code, string productId, PurchaseCallBack callBack)
	{
		// While a purchase is already running, this call returns without invoking callBack.
		if (isBuy)
		{
			return;
		}

		callBackTemp = callBack;

		TempBuyCode = code;

		try
		{
			if (IsInitialized())
			{
				isBuy = true;
				callBackTemp = callBack;

				TempBuyCode = code;
				Product product = storeController.products.WithID(productId);

				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("[iap]Purchasing product asychronously: '{0}'", product.definition.id));
					if ((null == DataManager.Instance))
					{
						storeController.InitiatePurchase(product, "none");
						Debug.Log("[iap] DataManager.Instance is null");
					}
					else
					{
						// Unlike BuyProductID, the payload here is the shop value from the user
						// data.
						storeController.InitiatePurchase(product, DataManager.Instance.m_RecvUserData.m_ShopDP);
						Debug.Log("[iap] DataManager.Instance.m_RecvUserData.m_ShopDP =" + DataManager.Instance.m_RecvUserData.m_ShopDP);
					}
				}
				else
				{
					Debug.Log("[iap]BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					isBuy = false;
					callBackTemp(false, "BuyProductID: FAIL Not purchasing product", productId, code);
					ShowToast("[3]:" + productId + code);
				}
			}
			else
			{
				Debug.Log("[iap]BuyProductID FAIL. Not initialized.");
				if (callBackTemp != null)
				{
					callBackTemp(false, "BuyProductID FAIL. Not initialized", productId, code);
					ShowToast("[4]" + productId + code);
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("[iap]BuyProductID: FAIL. Exception during purchase. " + e);
			isBuy = false;
			if (callBackTemp != null)
			{
				callBackTemp(false, "BuyProductID: FAIL. Exception during purchase.", productId, code);
				ShowToast("[5]" + productId + code);
			}
		}
	}

	public void RestorePurchase()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("[iap]RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("[iap]RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = extensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("[iap]RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("[iap]RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController sc, IExtensionProvider ep)
	{
		Debug.Log("[iap]OnInitialized : PASS");
		storeController = sc;
		extensionProvider = ep;
	}

	/// <summary>
	/// Reports to the last stored callback, with -1 as the product id and code since no purchase is
	/// involved.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason reason)
	{
		Debug.Log("[iap]OnInitializeFailed InitializationFailureReason:" + reason);
		isBuy = false;
		if (callBackTemp != null)
		{
			callBackTemp(false, "OnInitializeFailed InitializationFailureReason", "-1", -1);
			ShowToast("[1]:" + reason.ToString());
		}
	}

	/// <summary>
	/// Sends a store receipt to the server and keeps a backup copy. A code of -1 is replaced by the
	/// table lookup, which is itself -1 for an unknown id. The receipt is parsed as ReceiptData,
	/// and only its Payload is sent and saved. The backup is written only when the code and id sit
	/// at the same table index. A null or empty receipt is ignored.
	/// </summary>
	public void PurchaseCallBackResultEx(string receipt, string pid, long code)
	{
		if (code == -1)
		{
			Debug.Log("[belriria] error Code :" + code);
			code = GetPidToCode(pid);
		}

		if (receipt != null && receipt.Length > 0)
		{
			ReceiptSave tempReceipt = new ReceiptSave();

			ReceiptData rData = JsonUtility.FromJson<ReceiptData>(receipt);

			WebPacketManager.Instance.Send_Packet_Shop_BuyInApp(code, pid, rData.Payload);

			Debug.Log("[belriria] code:" + code);
			Debug.Log("[belriria] pid:" + pid);
			Debug.Log("[belriria] payload:" + rData.Payload);
			tempReceipt.code = code;
			tempReceipt.id = pid;
			tempReceipt.Receipt = rData.Payload;

			if ((Get() != null) && Get().CheckPidAndCode(code, pid))
			{
				Get().MakeReceipt(tempReceipt);
			}
		}
	}

	/// <summary>
	/// With a stored callback, the caller gets the receipt and TempBuyCode. Otherwise, the code is
	/// looked up from the product id and the receipt is sent directly. Either way, isBuy is
	/// cleared.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Debug.Log(string.Format("[iap]ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		Debug.Log(string.Format("[iap]ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.receipt));

		if (usePendingMode)
		{
			TempProduct = args.purchasedProduct;
		}

		if (label != null)
		{
			label.text = "[iap][" + args.purchasedProduct.definition.id + "]" + "\n\n" + args.purchasedProduct.receipt;
		}

		if (callBackTemp != null)
		{
			callBackTemp(true, args.purchasedProduct.receipt, args.purchasedProduct.definition.id, TempBuyCode);
		}
		else
		{
			PurchaseCallBackResultEx(args.purchasedProduct.receipt, args.purchasedProduct.definition.id, GetPidToCode(args.purchasedProduct.definition.id));
		}

		isBuy = false;
		// Pending keeps the transaction open in the store until ConfirmPendingPurchase is called
		// with this product; Complete would finish it at once.
		if (usePendingMode)
		{
			return PurchaseProcessingResult.Pending;
		}
		else
		{
			return PurchaseProcessingResult.Complete;
		}
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		if (callBackTemp != null)
		{
			callBackTemp(false, "OnPurchaseFailed", product.definition.id, TempBuyCode);
			ShowToast("[2]:★.3" + product.definition.id + ":" + TempBuyCode + ":" + failureReason.ToString());

			// A duplicate transaction that carries a receipt is sent to the server as if it had
			// succeeded, but only when a callback is stored, since this whole block depends on it.
			if (failureReason == PurchaseFailureReason.DuplicateTransaction)
			{
				if (usePendingMode)
				{
					TempProduct = product;
				}
				if (product.receipt != null && product.receipt.Length > 0)
				{
					PurchaseCallBackResultEx(product.receipt, product.definition.id, GetPidToCode(product.definition.id));
				}
			}
		}

		Debug.Log(string.Format("[iap]OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		isBuy = false;
	}

	/// <summary>
	/// Reports only whether receipt.sav exists; the file is not read.
	/// </summary>
	public bool CheckSaveReceipt()
	{
		if (!useBackUpReceipt)
		{
			return false;
		}

		ReceiptSave tempReceipt = new ReceiptSave();

		GwFileUtil gwFileU = new GwFileUtil();

		gwFileU.SetFilePath(Application.persistentDataPath, "receipt.sav");
		if (File.Exists(gwFileU.GetFilePath()))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Resends a saved receipt once. The first call with a non-empty receipt opens the indicator,
	/// sends the receipt and sets reCheckSave to 1; the next call deletes the file and resets the
	/// counter. An empty receipt is deleted at once, and an unreadable file changes nothing.
	/// </summary>
	public void RestorePurchaseSaveFile()
	{
		if (!useBackUpReceipt)
		{
			return;
		}

		ReceiptSave tempReceipt = new ReceiptSave();

		GwFileUtil gwFileU = new GwFileUtil();

		gwFileU.SetFilePath(Application.persistentDataPath, "receipt.sav");

		if (gwFileU.ReadXml(ref tempReceipt))
		{
			if (tempReceipt.Receipt.Length > 0 && (reCheckSave < 1))
			{
				UI.OpenIndicator();
				if (tempReceipt.code == -1)
				{
					tempReceipt.code = GetPidToCode(tempReceipt.id);
				}
				WebPacketManager.Instance.Send_Packet_Shop_BuyInApp(tempReceipt.code, tempReceipt.id, tempReceipt.Receipt);
				reCheckSave++;
			}
			else
			{
				reCheckSave = 0;
				gwFileU.DeleteFile();
			}
		}
	}

	/// <summary>
	/// Overwrites receipt.sav and resets the resend counter, so the new receipt gets one resend.
	/// </summary>
	public void MakeReceipt(ReceiptSave tempReceipt)
	{
		if (!useBackUpReceipt)
		{
			return;
		}

		GwFileUtil gwFileU = new GwFileUtil();

		gwFileU.SetFilePath(Application.persistentDataPath, "receipt.sav");

		gwFileU.WriteXml(tempReceipt);
		reCheckSave = 0;
	}

	public void RemoveReceipt()
	{
		if (!useBackUpReceipt)
		{
			return;
		}

		GwFileUtil gwFileU = new GwFileUtil();

		gwFileU.SetFilePath(Application.persistentDataPath, "receipt.sav");

		gwFileU.DeleteFile();
		reCheckSave = 0;
	}

	/// <summary>
	/// Confirms the product remembered by ProcessPurchase or by a duplicate-transaction failure;
	/// nothing happens if none is stored or the store is not initialized.
	/// </summary>
	public void ConfirmPending()
	{
		ConfirmPendingPurchase(TempProduct);
	}
	public bool ConfirmPendingPurchase(Product product)
	{
		if (!IsInitialized() || product == null)
		{
			return false;
		}
		storeController.ConfirmPendingPurchase(product);
		return true;
	}

	/// <summary>
	/// Searches productId_aos for the trimmed pid; the matching index selects the code from
	/// InappCode, and -1 is returned when there is no match.
	/// </summary>
	public long GetPidToCode(string pid)
	{
		int index = -1;
		long rvalue = -1;

		for (int i = 0; i < productId_aos.Length; i++)
		{
			if ((productId_aos[i].Equals(pid.Trim())))
			{
				index = i;
				break;
			}
		}

		if (index != -1)
		{
			rvalue = InappCode[index];
		}

		return rvalue;
	}

	/// <summary>
	/// Returns true when the code and pid sit at the same index. Both indexes start at -1, so a
	/// code and id that are both unknown also yield true. Unlike GetPidToCode, this compares pid
	/// without trimming.
	/// </summary>
	public bool CheckPidAndCode(long code, string pid)
	{
		int indexCode = -1;
		int indexpid = -1;

		for (int i = 0; i < InappCode.Length; i++)
		{
			if (InappCode[i] == code)
			{
				indexCode = i;
				break;
			}
		}

		for (int i = 0; i < productId_aos.Length; i++)
		{
			if (productId_aos[i].Equals(pid))
			{
				indexpid = i;
				break;
			}
		}

		if ((indexCode == indexpid))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the localized price as a number string, or "None" when the store is not initialized,
	/// the product is unknown or the text is blank.
	/// </summary>
	public string GetPrice(string pid)
	{
		String retStr = "None";

		if (IsInitialized())
		{
			if (storeController.products.WithID(pid) == null)
			{
				retStr = "None";
			}
			else
				retStr = storeController.products.WithID(pid).metadata.localizedPrice.ToString();
		}

		if (retStr.Trim().Length <= 0)
		{
			retStr = "None";
		}

		return retStr;
	}

	/// <summary>
	/// Same as GetPrice, but returns the store's formatted price text and does not replace blank
	/// text.
	/// </summary>
	public string GetPriceString(string pid)
	{
		String retStr = "None";

		if (IsInitialized())
		{
			if (storeController.products.WithID(pid) == null)
			{
				retStr = "None";
			}
			else
				retStr = storeController.products.WithID(pid).metadata.localizedPriceString.ToString();
		}
		return retStr;
	}

	public void testBuy()
	{
		string a = "purchase2";
		if (IsInitialized())
		{
			if (label != null)
			{
				label.text = "\n[iap]" + GetPrice(a);
			}

			if (!GetPrice(a).Equals("None"))
			{
				BuyProductID(a);
			}
		}
	}
}
