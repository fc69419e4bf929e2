/*
 * Declares initialization, an Inited flag, and resource and promotion product lists for in-app
 * purchases.
 */
using System.Collections.Generic;

public interface IIAP
{
    void Init();

    bool Inited { get; }

    List<IAPProductInfo> ResourcesProducts { get; }

    List<IAPProductInfo> PromotionsProducts { get; }
}
