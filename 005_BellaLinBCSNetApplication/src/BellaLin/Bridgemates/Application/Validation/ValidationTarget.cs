/*
 * Which device generation a validation is aimed at.
 */
namespace BellaLin.Bridgemates.Application.Validation
{
    public enum ValidationTarget
    {
        NotSetOrDefault,
        Bridgemate2,
        Bridgemate3
    }
}
