namespace GoogleMobileAds.Common {
    /// <summary>
    /// Receives ad lifecycle events from the platform code; each Fire method raises the matching
    /// event.
    /// </summary>
    internal interface IAdListener {
        /// <summary>
        /// Called when an ad is successfully loaded.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Called when an ad request failed.
        /// @param message The error message describing the failure
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called when an ad opens an overlay that covers the screen.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Called before the ad's overlay is destroyed
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called when the user is about to return to the application after clicking on
        /// an ad.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Called when an ad leaves the application (e.g., to go to the browser).
        /// </summary>
        void FireAdLeftApplication();
    }
}
