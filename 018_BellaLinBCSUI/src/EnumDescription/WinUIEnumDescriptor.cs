/*
 * Base for the UI enum descriptors. It gives each one a resource loader for looking up localized
 * texts.
 */
using BellaLin.Framework.Net5.SpecialTypes;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI.EnumDescription
{
    public abstract
        class WinUIEnumDescriptor<TEnum> : EnumDescriptor<TEnum>
    {
        public SafeResourceLoader ResourceLoader { get; set; }


        public WinUIEnumDescriptor()
        {
        }


        protected override void Initialize()
        {
            // The loader is set before base.Initialize() runs, so it is in place for any
            // description filling that happens during that call.
            ResourceLoader = SafeResourceLoader.Instance;

            base.Initialize();
        }


    }
}
