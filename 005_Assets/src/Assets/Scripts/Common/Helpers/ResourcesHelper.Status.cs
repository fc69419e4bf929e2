using Common.Types;

namespace Common.Helpers
{
    public partial class ResourcesHelper
    {
        // The flags of the resources shop's "free config" (ResourcesShopGSI.Status): what the player may
        // get for watching an ad. Ad: a revive for a video.
        public static class StorageItemStatus
        {
            public const ResourcesStatus Ad = ResourcesStatus.FreeRevive;
        }
    }

    // The label flags of one resources shop package (ResourcesShopGRSI.Status): Promotonal is a package on sale.
    public static class ResourcesStatusType
    {
        public const ItemStatusLabel Promotonal = ItemStatusLabel.Sale;
    }
}
