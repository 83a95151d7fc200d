/*
 * Contract for turning one model type's data into another model type.
 */
namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public interface IBwsConversion<TBwsModelOriginal, TBwsModelConverted>
    {
        TBwsModelConverted Convert(TBwsModelOriginal originalData);
    }
}
