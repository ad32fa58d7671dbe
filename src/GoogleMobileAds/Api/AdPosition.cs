namespace GoogleMobileAds.Api {
    /// <summary>
    /// The vertical position of a banner ad.
    /// </summary>
    public enum AdPosition {
        /// <summary>
        /// Places a banner ad at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Places a banner ad at the bottom of the screen.
        /// </summary>
        Bottom
    }
}
