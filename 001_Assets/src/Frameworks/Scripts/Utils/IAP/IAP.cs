/*
 * Runs in-app purchases through Unity IAP and settles each one with the game's server before the
 * store closes the transaction. Init registers every money pack and every bundle's store id as a
 * consumable product; once the store reports OnInitialized, TryBuy starts a purchase and
 * ProcessPurchase receives it. Each paid product is kept in m_pending and left pending in the
 * store until ConfirmWithServer gets a successful server answer, when it is removed and confirmed;
 * CompliteAllPurchase resends whatever is still waiting.
 */
using System;
using System.Collections.Generic;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Utils
{
    // The game's store: money packs, the starter packs and the bundles bought through the app store's
    // billing. A paid purchase is confirmed with the reception server (Cl2Sv_BuyGolds for the packs,
    // Cl2Rc_TryBuyBundle for a bundle), and onOperationComplete gets that operation's handler, or null
    // when the purchase failed or the server refused it
    public class IAP : IStoreListener
    {
        private static IAP s_instance;

        public static IAP Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new IAP();
                return s_instance;
            }
        }

        public string GOLDS_PACK_SMALL = "golds_pack_small";
        public string GOLDS_PACK_MEDIUM = "golds_pack_medium";
        public string GOLDS_PACK_BIG = "golds_pack_big";
        public string GOLDS_PACK_BIG2X = "golds_pack_big2x";
        public string GOLDS_PACK_ULTRA = "golds_pack_ultra";
        public string STARTER_PACK = "starter_pack";
        public string FREEDOM_PACK = "freedom_pack";

        public Action<bool> onInitComplite;
        public Action<IOperationHandler> onOperationComplete;

        private IStoreController m_store;
        private bool m_initStarted;
        // paid purchases the server has not confirmed yet
        private List<Product> m_pending = new List<Product>();

        public bool Inited { get; private set; }

        // A VIP player sees no ads
        public static bool IsVipUser()
        {
            return Rc.Instance != null && Rc.Instance.IsVip;
        }

        public void Init()
        {
            // Stops a second registration while initialization is running or done;
            // OnInitializeFailed clears the flag so Init can be tried again.
            if (m_initStarted)
                return;
            m_initStarted = true;
            ConfigurationBuilder builder = ConfigurationBuilder.Instance();
            foreach (string product in MoneyPacks())
                builder.AddProduct(product, ProductType.Consumable);
            // Every bundle in the static database becomes a store product under its store_id,
            // which ConfirmWithServer later matches to choose the bundle request.
            foreach (KeyValuePair<long, StaticData.bundles> bundle in StaticDb.Instance.bundles)
                builder.AddProduct(bundle.Value.store_id.Value, ProductType.Consumable);
            UnityPurchasing.Initialize(this, builder);
        }

        public bool IsInitialized()
        {
            return Inited;
        }

        public string GetPrice(string productId)
        {
            // Before initialization, or for an id the store does not know, the price is an empty
            // string.
            Product product = m_store != null ? m_store.GetProduct(productId) : null;
            return product != null ? product.localizedPriceString : string.Empty;
        }

        public void TryBuy(string productId)
        {
            // With no store yet, the caller hears back at once with a null handler instead of
            // waiting.
            if (m_store == null)
            {
                OnOperationComplete(null);
                return;
            }
            m_store.InitiatePurchase(productId);
        }

        // Sends again the purchases paid and not confirmed yet
        public void CompliteAllPurchase()
        {
            // Iterates over a copy because a result callback removes its product from m_pending,
            // which would otherwise break the enumeration.
            foreach (Product product in new List<Product>(m_pending))
                ConfirmWithServer(product);
        }

        public void OnInitialized(IStoreController controller)
        {
            m_store = controller;
            Inited = true;
            if (onInitComplite != null)
                onInitComplite(true);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("IAP init failed: " + error);
            m_initStarted = false;
            if (onInitComplite != null)
                onInitComplite(false);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // The store can deliver an unconfirmed product again; the check keeps a single entry
            // for it.
            if (!m_pending.Contains(e.purchasedProduct))
                m_pending.Add(e.purchasedProduct);
            ConfirmWithServer(e.purchasedProduct);
            // Pending tells the store to keep the transaction open until ConfirmPendingPurchase,
            // so a purchase the server has not confirmed is kept rather than closed.
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("IAP purchase of " + product.id + " failed: " + reason);
            OnOperationComplete(null);
        }

        private void ConfirmWithServer(Product product)
        {
            Action<IOperationHandler, EOpRet> onResult = (handler, ret) =>
            {
                // Both must hold: the operation completed and the server's response reports
                // success; otherwise the product stays in m_pending for a later retry.
                if (ret == EOpRet.Success && IsConfirmed(handler))
                {
                    m_pending.Remove(product);
                    m_store.ConfirmPendingPurchase(product);
                }
                // Runs whether or not the purchase was confirmed, so listeners get the handler in
                // both cases and must check its response themselves.
                OnOperationComplete(handler);
            };

            foreach (KeyValuePair<long, StaticData.bundles> bundle in StaticDb.Instance.bundles)
            {
                if (bundle.Value.store_id.Value == product.id)
                {
                    MMO.Client.Unity.Operations.Cl2Rc_TryBuyBundle.SendRequest(Rc.Instance, (int)bundle.Key, product.transactionID, product.receipt, onResult);
                    return;
                }
            }
            // A product matching no bundle is sent as a money pack, with the amount taken from
            // GetCount.
            MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.SendRequest(Rc.Instance, product.transactionID, product.receipt, GetCount(product.id), false, onResult);
        }

        private static bool IsConfirmed(IOperationHandler handler)
        {
            MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler golds = handler as MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler;
            if (golds != null)
                return golds.Response.m_bSuccess;
            MMO.Client.Unity.Operations.Cl2Rc_TryBuyBundle.Handler bundle = handler as MMO.Client.Unity.Operations.Cl2Rc_TryBuyBundle.Handler;
            // Any other handler type counts as not confirmed.
            return bundle != null && bundle.Response.m_bSuccess;
        }

        // The money packs and the starter packs, in the order of their amounts in MMO.Common.Utils.Shop.Packs
        private string[] MoneyPacks()
        {
            return new[] { GOLDS_PACK_SMALL, GOLDS_PACK_MEDIUM, GOLDS_PACK_BIG, GOLDS_PACK_BIG2X, GOLDS_PACK_ULTRA, STARTER_PACK, FREEDOM_PACK };
        }

        // The money a pack gives, as the servers know the pack (the starter packs by their numbers)
        private int GetCount(string productId)
        {
            // IndexOf gives -1 for an id not in MoneyPacks and Math.Max turns that into 0, so such
            // an id is sent with the first pack's amount; golds_pack_big, for example, is index 2
            // and sends Packs[2].
            return MMO.Common.Utils.Shop.Packs[Math.Max(Array.IndexOf(MoneyPacks(), productId), 0)];
        }

        private void OnOperationComplete(IOperationHandler handler)
        {
            if (onOperationComplete != null)
                onOperationComplete(handler);
        }
    }
}
