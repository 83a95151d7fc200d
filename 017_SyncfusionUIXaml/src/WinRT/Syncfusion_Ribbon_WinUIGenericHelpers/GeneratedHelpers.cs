/*
 * Tells the WinRT interop layer how to expose certain managed objects to native XAML code. A
 * module initializer registers two lookups with ComWrappersSupport. One maps a type, matched by
 * its ToString text, to the COM interface entries its native wrapper should carry; each entry
 * pairs an interface ID with a vtable pointer. The other maps the same types to the runtime class
 * name reported for them. Both lookups return null for any type they do not list. The three
 * classes in the second namespace each report one fixed interface entry for a XAML metadata type.
 */
namespace WinRT.Syncfusion_Ribbon_WinUIGenericHelpers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.InteropServices.ComTypes;
    using global::WinRT;
    using global::WinRT.Interop;

    // Global VtableLookup helper
    internal static class GlobalVtableLookup
    {
        /// <summary>
        /// Runs automatically when the module is loaded, so both lookups are registered before code
        /// in this module hands these objects to native code.
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void InitializeGlobalVtableLookup()        
        {
            global::WinRT.ComWrappersSupport.RegisterTypeComInterfaceEntriesLookup(LookupVtableEntries);
            global::WinRT.ComWrappersSupport.RegisterTypeRuntimeClassNameLookup(LookupRuntimeClassName);
        }

        /// <summary>
        /// Matching is by exact type name text, so a generic collection only matches with the exact
        /// element type listed; for example, a List of IBackstageViewItem takes the first branch,
        /// while a List of any other element type falls through to null.
        /// </summary>
        private static ComWrappers.ComInterfaceEntry[] LookupVtableEntries(Type type)
        {
            // Type.ToString gives the full name with generic arguments in square brackets, which
            // is the form every comparison below expects.
            string typeString = type.ToString();
            // Collection types, including the List that the BackstageView constructor creates for
            // Items and FooterItems, get the non-generic IList and IEnumerable entries, so native
            // code can index and enumerate them.
            if (typeString == "System.Collections.Generic.List`1[Syncfusion.UI.Xaml.Ribbon.IBackstageViewItem]" ||
typeString == "System.Collections.ObjectModel.ReadOnlyCollection`1[Syncfusion.UI.Xaml.Ribbon.IRibbonItem]" ||
typeString == "System.Collections.Specialized.ReadOnlyList" ||
typeString == "System.Collections.ObjectModel.Collection`1[Syncfusion.UI.Xaml.Ribbon.IRibbonItem]" ||
typeString == "System.Collections.ObjectModel.ReadOnlyCollection`1[Syncfusion.UI.Xaml.Ribbon.IBackstageViewItem]" ||
typeString == "System.Collections.Specialized.SingleItemReadOnlyList")
            {
                return [ new ComWrappers.ComInterfaceEntry
                {
                    IID = global::ABI.System.Collections.IListMethods.IID,
                    Vtable = global::ABI.System.Collections.IListMethods.AbiToProjectionVftablePtr
                                },
            new ComWrappers.ComInterfaceEntry
                {
                    IID = global::ABI.System.Collections.IEnumerableMethods.IID,
                    Vtable = global::ABI.System.Collections.IEnumerableMethods.AbiToProjectionVftablePtr
                },
                            ];
            }
            else if (typeString == "Syncfusion.UI.Xaml.Core.EmptyCollectionToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.StringVisibilityConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.DoubleToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.BoolToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.EmptyStringToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.BoolToVisibilityConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.CollectionVisibilityConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.EmptyObjectToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.DoubleToVisibilityConverter")
            {
                // Value converters get only the IValueConverter entry, which is the interface XAML
                // bindings call them through.
                return [ new ComWrappers.ComInterfaceEntry
                {
                    IID = global::ABI.Microsoft.UI.Xaml.Data.IValueConverterMethods.IID,
                    Vtable = global::ABI.Microsoft.UI.Xaml.Data.IValueConverterMethods.AbiToProjectionVftablePtr
                                },
                            ];
            }
            else if (typeString == "System.Collections.ObjectModel.ObservableCollection`1[Syncfusion.UI.Xaml.Ribbon.IRibbonItem]")
            {
                // The observable collection gets the same two list entries plus
                // INotifyCollectionChanged and INotifyPropertyChanged, so native bindings can also
                // follow added, removed and changed items.
                return [ new ComWrappers.ComInterfaceEntry
                {
                    IID = global::ABI.System.Collections.IListMethods.IID,
                    Vtable = global::ABI.System.Collections.IListMethods.AbiToProjectionVftablePtr
                },
            new ComWrappers.ComInterfaceEntry
                {
                    IID = global::ABI.System.Collections.IEnumerableMethods.IID,
                    Vtable = global::ABI.System.Collections.IEnumerableMethods.AbiToProjectionVftablePtr
                },
            new ComWrappers.ComInterfaceEntry
                {
                    IID = global::ABI.System.Collections.Specialized.INotifyCollectionChangedMethods.IID,
                    Vtable = global::ABI.System.Collections.Specialized.INotifyCollectionChangedMethods.AbiToProjectionVftablePtr
                },
            new ComWrappers.ComInterfaceEntry
                {
                    IID = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.IID,
                    Vtable = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.AbiToProjectionVftablePtr
                },
                            ];
            }
            // Any type not listed above gets null here.
            return null;
        }

        private static string LookupRuntimeClassName(Type type)
        {
            string typeString = type.ToString();
            // Unlike the vtable lookup, this lookup groups the observable collection with the
            // other collections, because all of them report the same bindable vector class name.
            if (typeString == "System.Collections.Generic.List`1[Syncfusion.UI.Xaml.Ribbon.IBackstageViewItem]" ||
typeString == "System.Collections.ObjectModel.ReadOnlyCollection`1[Syncfusion.UI.Xaml.Ribbon.IRibbonItem]" ||
typeString == "System.Collections.Specialized.ReadOnlyList" ||
typeString == "System.Collections.ObjectModel.Collection`1[Syncfusion.UI.Xaml.Ribbon.IRibbonItem]" ||
typeString == "System.Collections.ObjectModel.ObservableCollection`1[Syncfusion.UI.Xaml.Ribbon.IRibbonItem]" ||
typeString == "System.Collections.ObjectModel.ReadOnlyCollection`1[Syncfusion.UI.Xaml.Ribbon.IBackstageViewItem]" ||
typeString == "System.Collections.Specialized.SingleItemReadOnlyList")
            {
                // Every listed collection, observable or not, reports this one bindable vector
                // name.
                return "Microsoft.UI.Xaml.Interop.IBindableVector";
            }
            if (typeString == "Syncfusion.UI.Xaml.Core.EmptyCollectionToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.StringVisibilityConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.DoubleToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.BoolToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.EmptyStringToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.BoolToVisibilityConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.CollectionVisibilityConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.EmptyObjectToObjectConverter" ||
typeString == "Syncfusion.UI.Xaml.Core.DoubleToVisibilityConverter")
            {
                // All listed converters report the value converter interface name, matching the
                // single entry they get from the vtable lookup.
                return "Microsoft.UI.Xaml.Data.IValueConverter";
            }
            return null;
        }
    }

}

namespace WinRT.Syncfusion_Ribbon_WinUIVtableClasses
{
    using global::System.Runtime.InteropServices;

    /// <summary>
    /// Exposes only the XAML metadata provider interface for the type it describes.
    /// </summary>
    internal sealed class Syncfusion_UI_Xaml_Ribbon_Syncfusion_Ribbon_WinUI_XamlTypeInfo_XamlMetaDataProviderWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails 
    {
        public ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return [ new ComWrappers.ComInterfaceEntry
            {
                IID = global::ABI.Microsoft.UI.Xaml.Markup.IXamlMetadataProviderMethods.IID,
                Vtable = global::ABI.Microsoft.UI.Xaml.Markup.IXamlMetadataProviderMethods.AbiToProjectionVftablePtr
            },
                ];
        }
    }

    /// <summary>
    /// Follows the same pattern, reporting only the XAML member interface.
    /// </summary>
    internal sealed class Syncfusion_UI_Xaml_Ribbon_Syncfusion_Ribbon_WinUI_XamlTypeInfo_XamlMemberWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails 
    {
        public ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return [ new ComWrappers.ComInterfaceEntry
            {
                IID = global::ABI.Microsoft.UI.Xaml.Markup.IXamlMemberMethods.IID,
                Vtable = global::ABI.Microsoft.UI.Xaml.Markup.IXamlMemberMethods.AbiToProjectionVftablePtr
            },
                ];
        }
    }

    /// <summary>
    /// Follows the same pattern, reporting only the XAML type interface.
    /// </summary>
    internal sealed class Syncfusion_UI_Xaml_Ribbon_Syncfusion_Ribbon_WinUI_XamlTypeInfo_XamlSystemBaseTypeWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails 
    {
        public ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return [ new ComWrappers.ComInterfaceEntry
            {
                IID = global::ABI.Microsoft.UI.Xaml.Markup.IXamlTypeMethods.IID,
                Vtable = global::ABI.Microsoft.UI.Xaml.Markup.IXamlTypeMethods.AbiToProjectionVftablePtr
            },
                ];
        }
    }

}
