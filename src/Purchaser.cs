/*
 * Runs the shop panel. It prices and credits store products through Unity IAP callbacks, grants
 * coins directly or through a rewarded video, and shows or hides children under Bg for loading,
 * messages and errors. The store controller and extension provider are static, so every instance
 * shares them until Destroy clears them. IsInitialized and RestorePurchases need both of them set.
 * Every credit adds to Prefs.Money and redraws the balance text found under the parent transform.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener
{
    // Unity IAP objects
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// These product ids are compared ordinally with store ids, and each id also names the Bg child
    /// that holds its price, for example Bg/remove_ads.
    /// </summary>
    private static string remove_ads = "remove_ads";
    private static string coins_100 = "100_coins";
    private static string coins_220 = "220_coins";
    private static string coins_450 = "450_coins";
    /// <summary>
    /// Set when a remove_ads receipt is seen at init, when Prefs.member is false at init on iOS or
    /// macOS, or after that purchase is processed. ProcessPurchase uses it to show Bg/Message only
    /// on the first grant.
    /// </summary>
    private bool removeAdshasReceipt;
    public static Purchaser instance;

    private void Start()
    {
        // A static handle to the shop, which each new Start overwrites.
        instance = this;

        //修改UI 文本
        ChangeUI();

        InitializePurchasing(true);

        // Restore is shown here and hidden again once ownership of remove_ads is established.
        transform.Find("Bg/remove_ads/Restore").gameObject.SetActive(true);
    }


    /// <summary>
    /// Clears the shared store references, so IsInitialized returns false and RestorePurchases does
    /// nothing until OnInitialized runs again.
    /// </summary>
    public void Destroy()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    public void InitializePurchasing(bool tryAgain)
    {
        // Hides the error panel that SetError opens.
        transform.Find("Bg/Error").gameObject.SetActive(false);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void RemoveAds()
    {
        BuyProductID(remove_ads);
    }

    /// <summary>
    /// Adds no money itself. It marks Money as the current reward in GarletraSDKManager and then
    /// asks it to show a rewarded video.
    /// </summary>
    public void Coins100()
    {
        UnityEngine.Debug.Log("观看视频埋点");
        GarletraSDKManager.Current=GarletraSDKManager.current.Money;
        GarletraSDKManager.instance.ShowrewardVideo();
    }

    public void Coins220()
    {
        // Credits at once without the store, redraws the balance with TsTools.MoneyStr, and shows
        // the message panel and a toast.
        Prefs.Money += 220000;
        transform.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
        transform.Find("Bg/Message").gameObject.SetActive(true);
        RewardedAdsManager.MakeToast("看激励视频获得220000欧元");
    }

    public void Coins450()
    {
        Prefs.Money += 450000;
        transform.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
        transform.Find("Bg/Message").gameObject.SetActive(true);
        RewardedAdsManager.MakeToast("看激励视频获得450000欧元");
    }

    private void BuyProductID(string productId)
    {
    }

    public void RestorePurchases()
    {
        // Restoring applies only on iOS and macOS. On other platforms, and before the store is
        // initialized, this returns without doing anything.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (!IsInitialized())
            {
                return;
            }

            // The result is ignored, and restored purchases reach ProcessPurchase in the same way
            // as new ones.
            m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
            {
            });
        }
    }

    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Storing both references here is what makes IsInitialized true.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        transform.Find("Bg/LoadingStore").gameObject.SetActive(false);

        foreach (var item in controller.products.all)
        {
            // On Android, an existing remove_ads receipt clears Prefs.member, marks the item as
            // owned and hides the RemoveAds button in the settings header.
            if (Application.platform == RuntimePlatform.Android && item.definition.id == remove_ads && item.hasReceipt)
            {
                Prefs.member = false;
                removeAdshasReceipt = true;
                transform.Find("Bg/remove_ads/hasReceipt").gameObject.SetActive(true);
                GameObject.Find("UI/SettingsPanel/Header").transform.Find("RemoveAds").gameObject.SetActive(false);
            }
            // Writes each product's localized price into Bg/<id>/Price when that child exists. For
            // example, 220_coins fills Bg/220_coins/Price, and products with no matching child are
            // skipped.
            if (transform.Find("Bg/" + (item.definition.id == remove_ads ? "remove_ads" : item.definition.id)))
            {
                transform.Find("Bg/" + (item.definition.id == remove_ads ? "remove_ads" : item.definition.id) + "/Price").GetComponent<Text>().text = item.metadata.localizedPriceString;
            }
        }

        // On iOS and macOS, ownership is read from Prefs.member instead of receipts. A false value
        // is treated as ads already removed, so the owned mark is shown and Restore is hidden.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (!Prefs.member)
            {

                removeAdshasReceipt = true;
                transform.Find("Bg/remove_ads/hasReceipt").gameObject.SetActive(true);
                GameObject.Find("UI/SettingsPanel/Header").transform.Find("RemoveAds").gameObject.SetActive(false);
                transform.Find("Bg/remove_ads/Restore").gameObject.SetActive(false);
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        SetError("Error Initializing Store", true);
    }


    /// <summary>
    /// Matches the product id ordinally. remove_ads clears Prefs.member and updates the owned UI.
    /// The three coin ids add 100000, 220000 or 450000 to Prefs.Money, and any other id shows an
    /// error with no retry. Returning Complete tells Unity IAP that the purchase is finished in
    /// every branch.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, remove_ads, StringComparison.Ordinal))
        {
            Prefs.member = false;
            transform.Find("Bg/remove_ads/hasReceipt").gameObject.SetActive(true);
            // The message is skipped when ownership was already known, for example from a receipt
            // found at init.
            if (!removeAdshasReceipt)
            {
                transform.Find("Bg/Message").gameObject.SetActive(true);
            }
            GameObject.Find("UI/SettingsPanel/Header").transform.Find("RemoveAds").gameObject.SetActive(false);
            transform.Find("Bg/remove_ads/Restore").gameObject.SetActive(false);
            removeAdshasReceipt = true;
        }
        else if (string.Equals(args.purchasedProduct.definition.id, coins_100, StringComparison.Ordinal))
        {
            Prefs.Money += 100000;
            transform.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
            transform.Find("Bg/Message").gameObject.SetActive(true);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, coins_220, StringComparison.Ordinal))
        {
            Prefs.Money += 220000;
            transform.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
            transform.Find("Bg/Message").gameObject.SetActive(true);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, coins_450, StringComparison.Ordinal))
        {
            Prefs.Money += 450000;
            transform.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
            transform.Find("Bg/Message").gameObject.SetActive(true);
        }
        else
        {
            SetError("ProcessPurchase: FAIL. Unrecognized product", false);
        }
        // The contacting indicator is hidden whichever product arrived.
        transform.Find("Bg/Contacting").gameObject.SetActive(false);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        SetError("Error purchasing \r\n\r\n" + " Reason : " + failureReason.ToString(), false);
    }

    /// <summary>
    /// Fills Bg/Error/Text and picks the buttons: tryAgain shows Close and Try, and otherwise only
    /// CloseError is shown. In both cases the contacting indicator is hidden and the error panel is
    /// shown.
    /// </summary>
    public void SetError(string message, bool tryAgain)
    {
        transform.Find("Bg/Error/Text").GetComponent<Text>().text = message;

        if (tryAgain)
        {
            transform.Find("Bg/Error/Close").gameObject.SetActive(true);
            transform.Find("Bg/Error/Try").gameObject.SetActive(true);
            transform.Find("Bg/Error/CloseError").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Bg/Error/Close").gameObject.SetActive(false);
            transform.Find("Bg/Error/Try").gameObject.SetActive(false);
            transform.Find("Bg/Error/CloseError").gameObject.SetActive(true);
        }

        transform.Find("Bg/Contacting").gameObject.SetActive(false);
        transform.Find("Bg/Error").gameObject.SetActive(true);
    }


    /// <summary>
    /// Walks every active RectTransform under the panel. A child with a Text whose text is exactly
    /// "100.000" gets the replacement label. A child without a Text named LoadingStore, remove_ads,
    /// 220_coins or 450_coins is deactivated.
    /// </summary>
    private void ChangeUI()
    {
        RectTransform[] childTrans = transform.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < childTrans.Length; i++)
        {
            if (childTrans[i].GetComponent<Text>() != null)
            {
                Debug.Log("打印提示 " + i + " " + childTrans[i].gameObject.name + " " + childTrans[i].GetComponent<Text>().text);

                if(childTrans[i].GetComponent<Text>().text=="100.000")
                {
                     childTrans[i].GetComponent<Text>().text="观看广告获得1000欧元";
                }
            }
            else
            {
                Debug.Log("打印提示 " + i + " " + childTrans[i].gameObject.name);
                if (childTrans[i].gameObject.name== "LoadingStore")
                {
                    childTrans[i].gameObject.SetActive(false);
                }
                if (childTrans[i].gameObject.name == "remove_ads")
                {
                    childTrans[i].gameObject. SetActive(false);
                }
                 if (childTrans[i].gameObject.name == "220_coins")
                {
                    childTrans[i].gameObject. SetActive(false);
                }
                 if (childTrans[i].gameObject.name == "450_coins")
                {
                    childTrans[i].gameObject. SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Adds 1000 to Prefs.Money, refreshes the balance label and shows the message panel.
    /// </summary>
    public void GetMoney()
    {
        Prefs.Money += 1000;
        transform.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
        transform.Find("Bg/Message").gameObject.SetActive(true);
    }
}
