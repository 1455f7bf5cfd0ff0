namespace EasyMobile
{
    /// <summary>
    /// Advertising types. Note there may be more than one ad of the same type in an app.
    /// </summary>
    public enum AdType
    {
        /// <summary>
        /// Values run 0 to 2 in this order, and Banner is the default of an unset field.
        /// </summary>
        Banner,
        Interstitial,
        Rewarded,
    }

    /// <summary>
    /// Supported orientations for ads.
    /// </summary>
    public enum AdOrientation
    {
        /// <summary>
        /// AdOrientationAll is last rather than 0, so an unset value is the portrait member.
        /// </summary>
        AdOrientationPortrait,
        AdOrientationLandscape,
        AdOrientationAll,
    }

    /// <summary>
    /// Advertising tag for the mode of treatment applied to child-directed requests (https://developers.google.com/admob/ios/targeting#teacfua_targeting_support)
    /// </summary>
    public enum AdChildDirectedTreatment
    {
        /// <summary>
        /// Unspecified is 0, so an unset value is neither Yes nor No.
        /// </summary>
        Unspecified,
        Yes,
        No,
    }

    /// <summary>
    /// Loading mode of Easy Mobile's auto-load feature (<see cref="RuntimeManager.EnableAutoLoadAdAtStart"/>).
    /// This feature is useful for apps that don't want the default ad logic. It saves you from tons of coding by loading all the ads at start-up.
    /// </summary>
    public enum AutoAdLoadingMode
    {
        /// <summary>
        /// Don't load any ad.
        /// </summary>
        None,

        /// <summary>
        /// In this mode, default ads will be loaded (e.g. default ad units per network, banner's default size and position...). Three default placements <code>DefaultBanner</code>, <code>DefaultInterstitial</code> and <code>DefaultRewarded</code> will be created for you.
        /// </summary>
        LoadDefaultAds,

        /// <summary>
        /// In this mode, all the placements you defined in the Advertising settings will be automatically loaded.
        /// </summary>
        LoadAllDefinedPlacements,
    }
}
