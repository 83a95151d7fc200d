/*
 * Gives a localized action label for each TDCallStatus value. NoCall maps to an empty string, so
 * no label shows for it.
 */
using BM3Infrastructure.Enums;
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.BCS.UI.EnumDescription
{
    public class TdCallActionTextDescriptor : WinUIEnumDescriptor<TDCallStatus>
    {
        private static TdCallActionTextDescriptor _instance;

        public static TdCallActionTextDescriptor Instance
        {
            // Created on first access and reused afterwards.
            get { return _instance ?? (_instance = new TdCallActionTextDescriptor()); }
        }

        private TdCallActionTextDescriptor()
        {
        }

        protected override void FillDescriptions()
        {
            // NoCall uses an empty string directly instead of a resource lookup.
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.NoCall, ""));
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.Launched, ResourceLoader.GetString("TdCall_Action_StartHandling")) );
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.Handled, ResourceLoader.GetString("TdCall_Action_Resolve")) );
            // Resolved and Deferred share the TdCall_Action_Reset text, so both states show the
            // same action label.
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.Resolved, ResourceLoader.GetString("TdCall_Action_Reset")) );
            Items.Add( new EnumDescriptionItem<TDCallStatus>( TDCallStatus.Deferred, ResourceLoader.GetString("TdCall_Action_Reset")) );
        }
    }
}
