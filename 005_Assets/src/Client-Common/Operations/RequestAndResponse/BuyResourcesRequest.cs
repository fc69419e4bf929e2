/*
 * Carries a resource-package purchase with price, receipt and billing data, and picks the purchase
 * system from the client platform and which proof fields are filled.
 */
using System;
using Common.Types;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class BuyResourcesRequest : BaseRequest
    {
        public BuyResourcesRequest()
        { }

        public BuyResourcesRequest(byte resourcePackage, 
                                   float price,
                                   string fullPrice,
                                   string receipt,
                                   string billingData,
                                   string billingSignature,
                                   int storageVersion)
        {
            ResourcePackage = resourcePackage;
            Price = price;
            FullPrice = fullPrice;
            Receipt = receipt;
            BillingData = billingData;
            BillingSignature = billingSignature;
            StorageVersion = storageVersion;
        }

        [DataMember(Code = 162, IsOptional = true)]
        public byte ResourcePackage { get; set; }

        [DataMember(Code = 110, IsOptional = true)]
        public float Price { get; set; }

        [DataMember(Code = 10, IsOptional = true)]
        public string FullPrice { get; set; }

        [DataMember(Code = 121, IsOptional = true)]
        public string Receipt { get; set; }

        [DataMember(Code = 90, IsOptional = true)]
        public string BillingData { get; set; }

        [DataMember(Code = 89, IsOptional = true)]
        public string BillingSignature { get; set; }

        [DataMember(Code = 77, IsOptional = true)]
        public int StorageVersion { get; set; }

        /// <summary>
        /// Returns a store type only when the proof that platform needs is present; otherwise it
        /// falls back to Free.
        /// </summary>
        public PurchaseSystemType GetPurchaseSystem(DevicePlatformType clientPlatform)
        {
            switch (clientPlatform)
            {
                case DevicePlatformType.Android:
                    // Android needs both BillingData and BillingSignature. With data set but an
                    // empty signature, the break is hit and the result is Free.
                    if (!string.IsNullOrEmpty(BillingData) && !string.IsNullOrEmpty(BillingSignature))
                        return PurchaseSystemType.Android;
                    break;
                case DevicePlatformType.Ios:
                    // Only Receipt is checked for iOS. For example, Receipt "abc" gives IOs, while
                    // null or "" gives Free.
                    if (!string.IsNullOrEmpty(Receipt))
                        return PurchaseSystemType.IOs;
                    break;
                case DevicePlatformType.WP8:
                    if (!string.IsNullOrEmpty(Receipt))
                        return PurchaseSystemType.WindowsPhone; 
                    break;
                case DevicePlatformType.SteamWindows:
                // Both Steam platforms share one branch and both yield Steam when a receipt is
                // present.
                case DevicePlatformType.SteamMacOs:
                    if (!string.IsNullOrEmpty(Receipt))
                        return PurchaseSystemType.Steam;
                    break;
                // Unity and None never reach a store type and always end in Free.
                case DevicePlatformType.Unity: break;
                case DevicePlatformType.None: break;
                // Any enum value not listed above, such as a cast integer, throws instead of
                // silently returning Free.
                default: throw new ArgumentOutOfRangeException("clientPlatform", clientPlatform, null);
            }

            // Reached by every branch that breaks: no proof present, Unity or None.
            return PurchaseSystemType.Free;
        }
    }
}
