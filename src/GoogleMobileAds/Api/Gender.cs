namespace GoogleMobileAds.Api {
    /// <summary>
    /// The user's gender.
    /// </summary>
    public enum Gender {
        /// <summary>
        /// Corresponds to an unknown gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Corresponds to male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Corresponds to female gender.
        /// </summary>
        Female
    }
}
