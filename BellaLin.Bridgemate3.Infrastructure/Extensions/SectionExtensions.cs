using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BellaLin.Bridgemate3.Infrastructure.Extensions;

public static class SectionExtensions
{
    public static int ConvertToSectionNumber(string sectionLetters) => SectionModelMapping.ConvertToSectionNumber(sectionLetters);
}
