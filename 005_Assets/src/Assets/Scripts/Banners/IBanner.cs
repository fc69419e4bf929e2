using System;

public interface IBanner
{
    /// <summary>
    /// Cache inrerstitial ad
    /// </summary>
    void Cache();
    /// <summary>
    /// Show interstitial ad
    /// </summary>
    /// <param name="onClose">callback when close</param>
    bool ShowInterstitial(Action onClose);

    void Clear();

    bool CanShow { get; }

    bool IsActive { get; }
}
