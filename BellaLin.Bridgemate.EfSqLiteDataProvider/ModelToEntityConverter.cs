using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

/// <summary>Makes the rows of an event from its models.</summary>
public class ModelToEntityConverter
{
    public BM3BasedEntityModel Convert(ModelBasedEventData model) => throw new NotImplementedException();
}
