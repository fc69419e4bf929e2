using System;
using Common.Operations.RequestAndResponse;
/// <summary>
/// Delegate for purchase result
/// </summary>
/// <param name="response">ResourcesPurchaseResponse</param>
public delegate void PurchasingResultDelegate(BuyResourcesResponse response);
