/*
 * Gives a localized status label for each TDCallStatus value, alongside TdCallActionTextDescriptor
 * for the same enum. NoCall maps to an empty string.
 */
using BM3Infrastructure.Enums;
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.BCS.UI.EnumDescription
{
    public class TdCallStatusTextDescriptor : WinUIEnumDescriptor<TDCallStatus>
    {
        private static TdCallStatusTextDescriptor _instance;

        public static TdCallStatusTextDescriptor Instance
        {
            // Created on first access and reused afterwards.
            get { return _instance ?? (_instance = new TdCallStatusTextDescriptor()); }
        }

        private TdCallStatusTextDescriptor()
        {
        }


        protected override void FillDescriptions()
        {
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.NoCall, "") );
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.Launched, ResourceLoader.GetString("TdCall_Status_Launched")));
            // Handled is shown with the TdCall_Status_InProgress text.
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.Handled, ResourceLoader.GetString("TdCall_Status_InProgress")) );
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.Resolved, ResourceLoader.GetString("TdCall_Status_Resolved")) );
            // Unlike the action descriptor, Deferred here has its own text, separate from
            // Resolved.
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.Deferred, ResourceLoader.GetString("TdCall_Status_Deferred")) );
        }
    }
}
