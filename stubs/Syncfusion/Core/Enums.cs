// Stands in for the option enums of the Syncfusion WinUI core controls (avatar view, shimmer) that no folder holds;
// the library needs a paid licence and is not served. Members are those the controls' code names.
namespace Syncfusion.UI.Xaml.Core
{
    public enum AvatarShape { Circle, Square, Custom }
    public enum AvatarSize { ExtraSmall, Small, Medium, Large, ExtraLarge }
    public enum AvatarContentType { Default, Initials, AvatarCharacter, CustomImage, CustomContent, Group }
    public enum AvatarCharacter { Avatar1 }
    public enum AvatarInitialsType { SingleCharacter, FirstAndLastCharacter }
    public enum ShimmerType { CirclePersona, SquarePersona, Profile, Article, Video, Feed, Shopping }
    public enum ShimmerWaveDirection { Default, LeftToRight, TopToBottom, RightToLeft, BottomToTop }
}
