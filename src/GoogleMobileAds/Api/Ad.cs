namespace GoogleMobileAds.Api
{
    // What device the ad is displayed on.
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5
    };

    // Represents the gender.
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    };
}
