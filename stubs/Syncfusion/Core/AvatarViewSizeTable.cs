// Stands in for the size table of the Syncfusion avatar view (SfAvatarView in 003), which no folder holds; the
// library needs a paid licence and is not served. The numbers are this stand-in's own: each size step a little larger
// than the one before, text about 40 % of the avatar's height.
namespace Syncfusion.UI.Xaml.Core
{
    public static class AvatarViewSizeTable
    {
        public const double ExtraSmallSize = 24;
        public const double SmallSize = 32;
        public const double MediumSize = 40;
        public const double LargeSize = 56;
        public const double ExtraLargeSize = 72;

        public const double ExtraSmallFontSize = 10;
        public const double SmallFontSize = 12;
        public const double MediumFontSize = 16;
        public const double LargeFontSize = 22;
        public const double ExtraLargeFontSize = 28;

        public const double SquareAvatarStyleCornerRadius = 4;
    }
}
