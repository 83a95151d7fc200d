/*
 * Enumerations for scoring type and player direction, each defaulting to NotSet.
 */
namespace BellaLin.BCS.App
{
    public enum AppScoringTypes 
    {
        NotSet,
        Pairs,
        Butler,
        XIMP
    }

    public enum AppPlayerDirection 
    {
        NotSet,
        North,
        South,
        East,
        West
    }
}
