namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the position to place the banner view when created.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions the banner view at the top center edge of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Positions the banner view at the bottom center edge of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Positions the banner view in the top left corner of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Positions the banner view in the top right corner of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Positions the banner view in the bottom left corner of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Positions the banner view in the bottom right corner of the screen.
        /// </summary>
        BottomRight,
    }
}
