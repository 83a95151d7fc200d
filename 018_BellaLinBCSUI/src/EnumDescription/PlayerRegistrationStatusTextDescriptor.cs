/*
 * Pairs the six PlayerRegistrationStatus values with resource texts in one descriptor, from
 * Unregistered through the number-based states to registration by the scoring program.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class PlayerRegistrationStatusTextDescriptor : WinUIEnumDescriptor<PlayerRegistrationStatus>
{
    private static PlayerRegistrationStatusTextDescriptor? _instance;
    /// <summary>
    /// Expression-bodied property: reading Instance creates the descriptor on first access and
    /// returns the stored one afterwards, so callers use it without parentheses.
    /// </summary>
    public static PlayerRegistrationStatusTextDescriptor Instance => _instance ??= new PlayerRegistrationStatusTextDescriptor();

    private PlayerRegistrationStatusTextDescriptor()
    {
    }

    /// <summary>
    /// Each key is PlayerRegistration_Status_ followed by the enum member name; items are added in
    /// the order shown, Unregistered first and ByScoringProgram last.
    /// </summary>
    protected override void FillDescriptions()
    {
        Items.Add(new EnumDescriptionItem<PlayerRegistrationStatus>(PlayerRegistrationStatus.Unregistered, ResourceLoader.GetString("PlayerRegistration_Status_Unregistered")));
        Items.Add(new EnumDescriptionItem<PlayerRegistrationStatus>(PlayerRegistrationStatus.UnknownNumber, ResourceLoader.GetString("PlayerRegistration_Status_UnknownNumber")));
        Items.Add(new EnumDescriptionItem<PlayerRegistrationStatus>(PlayerRegistrationStatus.WithoutNumber, ResourceLoader.GetString("PlayerRegistration_Status_WithoutNumber")));
        Items.Add(new EnumDescriptionItem<PlayerRegistrationStatus>(PlayerRegistrationStatus.WithValidNumber, ResourceLoader.GetString("PlayerRegistration_Status_WithValidNumber")));
        Items.Add(new EnumDescriptionItem<PlayerRegistrationStatus>(PlayerRegistrationStatus.ByEnteringNumber, ResourceLoader.GetString("PlayerRegistration_Status_ByEnteringNumber")));
        Items.Add(new EnumDescriptionItem<PlayerRegistrationStatus>(PlayerRegistrationStatus.ByScoringProgram, ResourceLoader.GetString("PlayerRegistration_Status_ByScoringProgram")));
    }
}
