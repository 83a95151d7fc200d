/*
 * Builds the short text of a bridge contract: the level, denomination and stake descriptions
 * joined together, followed by the result. Convert returns an empty string for null or
 * non-contract values. The two static helpers can also be called on their own.
 */
using Microsoft.UI.Xaml.Data;
using System;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Bridge.Net5.EnumDescriptions;

namespace BellaLin.BCS.UI.Converters;

public class ContractDescriptionConverter : IValueConverter
{
    public object  Convert( object value, Type targetType, object parameter, string language )
    {
        if ( value == null )
        {
            return string.Empty;
        }

        if ( ! (value is BridgeContract contract) )
        {
            return string.Empty;
        }

        var result = GetResultDescription(contract);

        // A result of zero is shown as " =" with a leading space, while a non-zero result is
        // appended right after the stake text with no space.
        if ( result == "=" )
        {
            result = " =";
        }

        return GetContractDescription(contract) + result;
    }


    public static string  GetContractDescription( BridgeContract contract )
    {
        var denom = DenominationDescriptor.Instance.GetDescription(contract.Denomination, "");
        var level = ContractLevelDescriptor.Instance.GetDescription(contract.Level, "");
        var stake = BellaLin.Bridgemate3.Infrastructure.EnumDescriptors.BcsContractStakeDescriptor.Instance.GetDescription(contract.Stake, "");

        // Order is level, then denomination, then stake.
        return level + denom + stake;
    }

    public static string  GetResultDescription( BridgeContract contract )
    {
        // With no result yet this returns an empty string, so only the contract itself is shown.
        if ( ! contract.Result.HasValue )
        {
            return string.Empty;
        }
        else
        {
            var test = contract.Result.Value.ToSignedString();

            // Zero becomes "=" instead of its signed text.
            if ( test == "0" )
            {
                return "=";
            }

            return test;

        }
    }


    public object  ConvertBack( object value, Type targetType, object parameter, string language )
    {
        throw new NotImplementedException();
    }
}
