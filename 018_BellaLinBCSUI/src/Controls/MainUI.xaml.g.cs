#pragma warning disable 1591

namespace BellaLin.BCS.UI.Controls {
    
    
    /// <summary>
    /// MainUI
    /// </summary>
    public sealed partial class MainUI : global::Microsoft.UI.Xaml.Controls.UserControl, global::Microsoft.UI.Xaml.Markup.IComponentConnector {
        
        #pragma warning disable 0169
        #pragma warning disable 0649
        #pragma warning disable 0414
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
        [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        private partial class MainUI_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IMainUI_Bindings
        {
            // Fields for each control that has x:Bind markup
            private global::BellaLin.BCS.UI.Controls.BcsRibbon obj10;
            private global::Microsoft.UI.Xaml.Controls.Grid obj14;
            private bool obj14LoadDeferredValue = false;
            private global::BellaLin.BCS.UI.Controls.BoardDetailControl obj16;
            private global::BellaLin.BCS.UI.Viewmodels.BoardDetailViewModel obj16ViewmodelDeferredValue;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj17;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj18;
            private global::Microsoft.UI.Xaml.Controls.Button obj19;
            private global::Microsoft.UI.Xaml.Controls.FontIcon obj20;
            private global::Microsoft.UI.Xaml.Media.SolidColorBrush obj22;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj23;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj24;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj25;
            private global::Microsoft.UI.Xaml.Controls.WebView2 obj26;
            private global::Microsoft.UI.Xaml.Controls.HyperlinkButton obj27;
            private global::Microsoft.UI.Xaml.Controls.Button obj28;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj29;
            private global::Microsoft.UI.Xaml.Controls.Button obj30;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj31;
            private global::Microsoft.UI.Xaml.Controls.Grid obj32;
            private global::Microsoft.UI.Xaml.Controls.Grid obj33;
            private global::Microsoft.UI.Xaml.Controls.Grid obj34;
            private global::Microsoft.UI.Xaml.Controls.Grid obj35;
            private global::Microsoft.UI.Xaml.Controls.Grid obj36;
            private global::BellaLin.Framework.WinUI.Controls.IsBusyControl obj37;
            private global::Microsoft.UI.Xaml.Controls.ScrollViewer obj38;
            private global::Microsoft.UI.Xaml.Controls.ScrollViewer obj39;
            private global::BellaLin.BCS.UI.Controls.HandrecordExportControl obj41;
            private global::BellaLin.BCS.UI.Controls.HandrecordImportControl obj42;
            private global::Microsoft.UI.Xaml.Controls.Grid obj43;
            private global::Microsoft.UI.Xaml.Controls.Grid obj44;
            private global::BellaLin.BCS.UI.Controls.BridgematePlayControl obj45;
            private global::BellaLin.BCS.UI.Controls.ServerDetailPageControl obj47;
            private global::Microsoft.UI.Xaml.Controls.Grid obj48;
            private global::BellaLin.BCS.UI.Controls.PlayerExportControl obj49;
            private global::BellaLin.BCS.UI.Controls.ServerDetailPageControl obj50;
            private global::BellaLin.BCS.UI.Controls.FilteringDataGrid obj51;
            private global::BellaLin.BCS.UI.Controls.FilterChipBar obj57;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj59;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj60;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj61;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj62;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj63;
            private global::Microsoft.UI.Xaml.Media.SolidColorBrush obj64;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj65;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj66;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj67;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj68;
            private global::Microsoft.UI.Xaml.Controls.TabViewItem obj75;
            private global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid obj76;
            private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton obj81;
            private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton obj82;
            private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton obj83;
            private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton obj84;
            private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton obj85;
            private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton obj86;
            private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton obj87;
            private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton obj88;
            private global::BellaLin.BCS.UI.Controls.FilterChipBar obj90;
            private global::BellaLin.BCS.UI.Controls.FilteringDataGrid obj92;
            private bool obj92LoadDeferredValue = false;
            private object obj92SelectedItemDeferredValue;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj109;
            private global::Microsoft.UI.Xaml.Controls.Button obj112;
            private global::Microsoft.UI.Xaml.Controls.Button obj113;
            private global::Microsoft.UI.Xaml.Controls.Button obj114;
            private global::Microsoft.UI.Xaml.Controls.Button obj115;
            private global::Microsoft.UI.Xaml.Controls.Button obj116;
            private global::Microsoft.UI.Xaml.Controls.Button obj117;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj118;
            private global::Microsoft.UI.Xaml.Media.SolidColorBrush obj119;
            private global::BellaLin.BCS.UI.Controls.HandrecordsControl obj120;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj160;
            private bool obj160LoadDeferredValue = false;
            private object obj160ItemsSourceDeferredValue;
            private global::Microsoft.UI.Xaml.Controls.Button obj161;
            private global::Microsoft.UI.Xaml.Controls.Button obj162;
            private global::Microsoft.UI.Xaml.Controls.Button obj163;
            private global::Microsoft.UI.Xaml.Controls.StackPanel obj164;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj165;
            private global::Microsoft.UI.Xaml.Controls.Button obj168;
            private global::Microsoft.UI.Xaml.Controls.Image obj169;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj170;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj171;
            private global::BellaLin.BCS.UI.Controls.FilteringDataGrid obj173;
            private bool obj173LoadDeferredValue = false;
            private global::Microsoft.UI.Xaml.Controls.CheckBox obj185;
            private global::BellaLin.BCS.UI.Controls.PillBar obj186;
            private global::BellaLin.BCS.UI.Controls.BoardResultsOverviewControl obj187;
            private global::Microsoft.UI.Xaml.Controls.Grid obj190;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj191;
            private global::BellaLin.BCS.UI.Controls.BridgematesControl obj194;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj195;
            private global::Microsoft.UI.Xaml.Controls.Button obj196;
            private global::BellaLin.BCS.UI.Controls.StatusDot obj197;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj198;
            
            private MainUI dataRoot;
            
            private bool initialized = false;
            
            private const int NOT_PHASED = (1 << 31);
            
            private const int DATA_CHANGED = (1 << 30);

            private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
            private MainUI_obj1_BindingsTracking bindingsTracking;
            private global::System.Collections.Generic.Queue<global::System.Action> UnloadableBindingSourcesToUpdate = new global::System.Collections.Generic.Queue<global::System.Action>();
            private global::System.Collections.Generic.Queue<int> UnloadedElementsToUpdate = new global::System.Collections.Generic.Queue<int>();
            
            public MainUI_obj1_Bindings()
            {
                this.bindingsTracking = new MainUI_obj1_BindingsTracking(this);
            }
            
            // IComponentConnector.Connect
            public void Connect(int connectionId, global::System.Object target)
            {
                switch(connectionId)
                {
                    case 10:
                        this.obj10 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.BcsRibbon>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_10((global::BellaLin.BCS.UI.Controls.BcsRibbon)(this.obj10));
                        break;
                    case 14:
                        this.obj14 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 16:
                        this.obj16 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.BoardDetailControl>((global::System.Object)(target));
                        if ((this.obj16) != (null))
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_BoardDetailControl_Viewmodel(this.obj16, this.obj16ViewmodelDeferredValue, null);
                        }
                        break;
                    case 17:
                        this.obj17 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 18:
                        this.obj18 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 19:
                        this.obj19 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 20:
                        this.obj20 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.FontIcon>((global::System.Object)(target));
                        break;
                    case 22:
                        this.obj22 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Media.SolidColorBrush>((global::System.Object)(target));
                        break;
                    case 23:
                        this.obj23 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 24:
                        this.obj24 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 25:
                        this.obj25 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 26:
                        this.obj26 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.WebView2>((global::System.Object)(target));
                        break;
                    case 27:
                        this.obj27 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.HyperlinkButton>((global::System.Object)(target));
                        break;
                    case 28:
                        this.obj28 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 29:
                        this.obj29 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 30:
                        this.obj30 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 31:
                        this.obj31 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 32:
                        this.obj32 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 33:
                        this.obj33 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 34:
                        this.obj34 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 35:
                        this.obj35 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 36:
                        this.obj36 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 37:
                        this.obj37 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.IsBusyControl>((global::System.Object)(target));
                        break;
                    case 38:
                        this.obj38 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ScrollViewer>((global::System.Object)(target));
                        break;
                    case 39:
                        this.obj39 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ScrollViewer>((global::System.Object)(target));
                        break;
                    case 41:
                        this.obj41 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.HandrecordExportControl>((global::System.Object)(target));
                        break;
                    case 42:
                        this.obj42 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.HandrecordImportControl>((global::System.Object)(target));
                        break;
                    case 43:
                        this.obj43 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 44:
                        this.obj44 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 45:
                        this.obj45 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.BridgematePlayControl>((global::System.Object)(target));
                        break;
                    case 47:
                        this.obj47 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.ServerDetailPageControl>((global::System.Object)(target));
                        break;
                    case 48:
                        this.obj48 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 49:
                        this.obj49 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.PlayerExportControl>((global::System.Object)(target));
                        break;
                    case 50:
                        this.obj50 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.ServerDetailPageControl>((global::System.Object)(target));
                        break;
                    case 51:
                        this.obj51 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.FilteringDataGrid>((global::System.Object)(target));
                        break;
                    case 57:
                        this.obj57 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.FilterChipBar>((global::System.Object)(target));
                        break;
                    case 59:
                        this.obj59 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>((global::System.Object)(target));
                        break;
                    case 60:
                        this.obj60 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>((global::System.Object)(target));
                        break;
                    case 61:
                        this.obj61 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>((global::System.Object)(target));
                        break;
                    case 62:
                        this.obj62 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>((global::System.Object)(target));
                        break;
                    case 63:
                        this.obj63 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 64:
                        this.obj64 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Media.SolidColorBrush>((global::System.Object)(target));
                        break;
                    case 65:
                        this.obj65 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 66:
                        this.obj66 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 67:
                        this.obj67 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 68:
                        this.obj68 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 75:
                        this.obj75 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TabViewItem>((global::System.Object)(target));
                        break;
                    case 76:
                        this.obj76 = global::WinRT.CastExtensions.As<global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_76((global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid)(this.obj76));
                        break;
                    case 81:
                        this.obj81 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.AppBarToggleButton>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_81((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)(this.obj81));
                        break;
                    case 82:
                        this.obj82 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.AppBarToggleButton>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_82((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)(this.obj82));
                        break;
                    case 83:
                        this.obj83 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.AppBarToggleButton>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_83((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)(this.obj83));
                        break;
                    case 84:
                        this.obj84 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.AppBarToggleButton>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_84((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)(this.obj84));
                        break;
                    case 85:
                        this.obj85 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.AppBarToggleButton>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_85((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)(this.obj85));
                        break;
                    case 86:
                        this.obj86 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.AppBarToggleButton>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_86((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)(this.obj86));
                        break;
                    case 87:
                        this.obj87 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.AppBarToggleButton>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_87((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)(this.obj87));
                        break;
                    case 88:
                        this.obj88 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.AppBarToggleButton>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_88((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)(this.obj88));
                        break;
                    case 90:
                        this.obj90 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.FilterChipBar>((global::System.Object)(target));
                        break;
                    case 92:
                        this.obj92 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.FilteringDataGrid>((global::System.Object)(target));
                        if ((this.obj92) != (null))
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Syncfusion_UI_Xaml_Grids_SfGridBase_SelectedItem(this.obj92, this.obj92SelectedItemDeferredValue, null);
                        }
                        this.bindingsTracking.RegisterTwoWayListener_92((global::Syncfusion.UI.Xaml.Grids.SfGridBase)(this.obj92));
                        this.UnloadableBindingSourcesToUpdate.Enqueue(() =>
                        {
                            Update_grdResults(this.dataRoot.grdResults, NOT_PHASED);
                        });
                        break;
                    case 109:
                        this.obj109 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>((global::System.Object)(target));
                        break;
                    case 112:
                        this.obj112 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 113:
                        this.obj113 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 114:
                        this.obj114 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 115:
                        this.obj115 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 116:
                        this.obj116 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 117:
                        this.obj117 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 118:
                        this.obj118 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 119:
                        this.obj119 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Media.SolidColorBrush>((global::System.Object)(target));
                        break;
                    case 120:
                        this.obj120 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.HandrecordsControl>((global::System.Object)(target));
                        break;
                    case 160:
                        this.obj160 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>((global::System.Object)(target));
                        if ((this.obj160) != (null))
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(this.obj160, this.obj160ItemsSourceDeferredValue, null);
                        }
                        break;
                    case 161:
                        this.obj161 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 162:
                        this.obj162 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 163:
                        this.obj163 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 164:
                        this.obj164 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>((global::System.Object)(target));
                        break;
                    case 165:
                        this.obj165 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>((global::System.Object)(target));
                        break;
                    case 168:
                        this.obj168 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 169:
                        this.obj169 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>((global::System.Object)(target));
                        break;
                    case 170:
                        this.obj170 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 171:
                        this.obj171 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>((global::System.Object)(target));
                        break;
                    case 173:
                        this.obj173 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.FilteringDataGrid>((global::System.Object)(target));
                        break;
                    case 185:
                        this.obj185 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>((global::System.Object)(target));
                        this.bindingsTracking.RegisterTwoWayListener_185((global::Microsoft.UI.Xaml.Controls.CheckBox)(this.obj185));
                        break;
                    case 186:
                        this.obj186 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.PillBar>((global::System.Object)(target));
                        break;
                    case 187:
                        this.obj187 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.BoardResultsOverviewControl>((global::System.Object)(target));
                        break;
                    case 190:
                        this.obj190 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>((global::System.Object)(target));
                        break;
                    case 191:
                        this.obj191 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>((global::System.Object)(target));
                        break;
                    case 194:
                        this.obj194 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.BridgematesControl>((global::System.Object)(target));
                        break;
                    case 195:
                        this.obj195 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>((global::System.Object)(target));
                        break;
                    case 196:
                        this.obj196 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>((global::System.Object)(target));
                        break;
                    case 197:
                        this.obj197 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.StatusDot>((global::System.Object)(target));
                        break;
                    case 198:
                        this.obj198 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>((global::System.Object)(target));
                        break;
                    default:
                        break;
                }
            }
            
            // IComponentConnector.GetBindingConnector(int connectionId, object target)
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }
            
            public void Initialize()
            {
                if (!this.initialized)
                {
                    this.Update();
                }
            }
            
            public void Update()
            {
                this.Update_(this.dataRoot, NOT_PHASED);
                this.initialized = true;
            }
            
            public void StopTracking()
            {
                this.bindingsTracking.ReleaseAllListeners();
                this.initialized = false;
            }
            
            public void DisconnectUnloadedObject(int connectionId)
            {
                switch (connectionId)
                {
                    case 14:
                        if ((this.obj14) != (null))
                        {
                            this.obj14 = null;
                        }
                        this.DisconnectUnloadedObject(16);
                        break;
                    case 16:
                        if ((this.obj16) != (null))
                        {
                            this.obj16ViewmodelDeferredValue = this.obj16.Viewmodel;
                            this.obj16 = null;
                        }
                        break;
                    case 92:
                        if ((this.obj92) != (null))
                        {
                            this.obj92SelectedItemDeferredValue = this.obj92.SelectedItem;
                            this.obj92 = null;
                        }
                        this.UnloadableBindingSourcesToUpdate.Enqueue(() =>
                        {
                            Update_grdResults(null, NOT_PHASED);
                        });
                        break;
                    case 160:
                        if ((this.obj160) != (null))
                        {
                            this.obj160ItemsSourceDeferredValue = this.obj160.ItemsSource;
                            this.obj160 = null;
                        }
                        break;
                    case 173:
                        if ((this.obj173) != (null))
                        {
                            this.obj173 = null;
                        }
                        break;
                    default:
                        throw new global::System.ArgumentException("Invalid connectionId.");
                }
            }

            private void UpdateUnloadedElement(int connectionId)
            {
                switch (connectionId)
                {
                    case 14:
                        if(this.obj14LoadDeferredValue)
                        {
                            this.dataRoot.FindName("resultBoardDetailOverlay");
                        }
                        else
                        {
                            this.dataRoot.UnloadObject(this.obj14);
                        }
                        break;
                    case 92:
                        if(this.obj92LoadDeferredValue)
                        {
                            this.dataRoot.FindName("grdResults");
                        }
                        else
                        {
                            this.dataRoot.UnloadObject(this.obj92);
                        }
                        break;
                    case 160:
                        if(this.obj160LoadDeferredValue)
                        {
                            this.dataRoot.FindName("icRankingSessions");
                        }
                        else
                        {
                            this.dataRoot.UnloadObject(this.obj160);
                        }
                        break;
                    case 173:
                        if(this.obj173LoadDeferredValue)
                        {
                            this.dataRoot.FindName("dgEventPlayers");
                        }
                        else
                        {
                            this.dataRoot.UnloadObject(this.obj173);
                        }
                        break;
                    default:
                        throw new global::System.ArgumentException("Invalid connectionId.");
                }
            }
            
            public bool SetDataRoot(global::System.Object newDataRoot)
            {
                this.bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.MainUI>((global::System.Object)(newDataRoot));
                    return true;
                }
                return false;
            }
            
            public void Activated(global::System.Object obj, global::Microsoft.UI.Xaml.WindowActivatedEventArgs data)
            {
                this.Initialize();
            }
            
            public void Loading(global::Microsoft.UI.Xaml.FrameworkElement src, object data)
            {
                this.Initialize();
            }

            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                this.converterLookupRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }

            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                if (this.localResources is null)
                {
                    this.converterLookupRoot.TryGetTarget(out var root);
                    this.localResources = root.Resources;
                    this.converterLookupRoot = null;
                }
                return (global::Microsoft.UI.Xaml.Data.IValueConverter)(
                           this.localResources.ContainsKey(key)
                           ? this.localResources[key]
                           : global::Microsoft.UI.Xaml.Application.Current.Resources[key]);
            }

            private void CompleteUpdate(int phase)
            {
                do
                {
                    while (this.UnloadableBindingSourcesToUpdate.Count > 0)
                    {
                        this.UnloadableBindingSourcesToUpdate.Dequeue().Invoke();
                    }

                    while (this.UnloadedElementsToUpdate.Count > 0)
                    {
                        UpdateUnloadedElement(this.UnloadedElementsToUpdate.Dequeue());
                    }
                }
                while (this.UnloadableBindingSourcesToUpdate.Count > 0 || this.UnloadedElementsToUpdate.Count > 0);
            }

            private void Update_(global::BellaLin.BCS.UI.Controls.MainUI obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_(obj);
                if((obj != null) && ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0))
                {
                    this.Update_Viewmodel(obj.Viewmodel, phase);
                    this.Update_SelectedRibbonTabIndex((int) obj.SelectedRibbonTabIndex, phase);
                    this.Update_IsNotificationVisible((bool) obj.IsNotificationVisible, phase);
                    this.Update_dgPlayers(obj.dgPlayers, phase);
                    this.Update_grdResults(obj.grdResults, phase);
                    this.Update_ShowResultsGrid(obj.ShowResultsGrid, phase);
                    this.Update_ShowRankingsGrids(obj.ShowRankingsGrids, phase);
                    this.Update_ShowPlayersGrid(obj.ShowPlayersGrid, phase);
                }
                this.CompleteUpdate(phase);
            }

        }
    }
}

#pragma warning restore 1591
