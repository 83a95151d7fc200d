#pragma warning disable 1591

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// MainUI
    /// </summary>
    public sealed partial class MainUI : Microsoft.UI.Xaml.Controls.UserControl, Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        /// <summary>
        /// MainUI_obj151_Bindings
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private class MainUI_obj151_Bindings :
            global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            IMainUI_Bindings
        {
            private global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound dataRoot;
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);
            private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
            private bool removedDataContextHandler = false;

            private global::System.WeakReference obj151;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj152;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj153;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj154;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj155;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj156;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj157;

            private MainUI_obj151_BindingsTracking bindingsTracking;

            public MainUI_obj151_Bindings()
            {
                this.bindingsTracking = new MainUI_obj151_BindingsTracking(this);
            }

            /// <summary>
            /// Connect(int connectionId, object target)
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                switch (connectionId)
                {
                    case 151:
                    {
                        this.obj151 = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target));
                    }
                    break;
                    case 152:
                    {
                        this.obj152 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target)
                            ;
                    }
                    break;
                    case 153:
                    {
                        this.obj153 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target)
                            ;
                    }
                    break;
                    case 154:
                    {
                        this.obj154 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target)
                            ;
                    }
                    break;
                    case 155:
                    {
                        this.obj155 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target)
                            ;
                    }
                    break;
                    case 156:
                    {
                        this.obj156 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target)
                            ;
                    }
                    break;
                    case 157:
                    {
                        this.obj157 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target)
                            ;
                    }
                    break;
                    default:
                    break;
                }
            }

            /// <summary>
            /// GetBindingConnector(int connectionId, object target)
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            /// <summary>
            /// DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            /// </summary>
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    this.Update();
                }
            }

            /// <summary>
            /// ProcessBinding(uint phase)
            /// </summary>
            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            /// <summary>
            /// ProcessBindings(ContainerContentChangingEventArgs args)
            /// </summary>
            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
                return nextPhase;
            }

            /// <summary>
            /// ResetTemplate()
            /// </summary>
            public void ResetTemplate()
            {
                Recycle();
            }

            /// <summary>
            /// ProcessBindings(item, itemIndex, phase, nextPhase)
            /// </summary>
            public void ProcessBindings(global::System.Object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                switch (phase)
                {
                    case (0):
                    {
                        nextPhase = -1;
                        SetDataRoot(item);
                        if (!removedDataContextHandler)
                        {
                            removedDataContextHandler = true;
                            global::Microsoft.UI.Xaml.Controls.Grid rootElement = (obj151.Target as global::Microsoft.UI.Xaml.Controls.Grid);
                            if (rootElement != null)
                            {
                                rootElement.DataContextChanged -= DataContextChangedHandler;
                            }
                        }

                        this.initialized = true;
                    }
                    break;
                }
                Update_(global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound>(item), 1 << (int)phase);
            }

            /// <summary>
            /// Recycle()
            /// </summary>
            public void Recycle()
            {
                this.bindingsTracking.ReleaseAllListeners();
            }

            public void Initialize()
            {
                if (!initialized)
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
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            public bool SetDataRoot(global::System.Object newDataRoot)
            {
                this.bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound>(newDataRoot);
                    return true;
                }
                return false;
            }

            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                this.converterLookupRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }

            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                if (this.localResources == null)
                {
                    converterLookupRoot.TryGetTarget(out global::Microsoft.UI.Xaml.FrameworkElement fe);
                    this.localResources = fe.Resources;
                    this.converterLookupRoot = null;
                }

                return this.localResources.ContainsKey(key) ? (global::Microsoft.UI.Xaml.Data.IValueConverter)this.localResources[key] : (global::Microsoft.UI.Xaml.Data.IValueConverter)global::Microsoft.UI.Xaml.Application.Current.Resources[key];
            }

            private void Update_(global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_(obj);

                if (obj != null)
                {
                    if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_NorthSouthMatchScore(obj.NorthSouthMatchScore, phase);
                        Update_EastWestMatchScore(obj.EastWestMatchScore, phase);
                        Update_Contract(obj.Contract, phase);
                        Update_BoardLabel(obj.BoardLabel, phase);
                    }
                }
            }
            private void Update_NorthSouthMatchScore(global::System.Nullable<global::BellaLin.Bridgemate3.Infrastructure.Helpers.MatchScoreLight> obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(
                        this.obj152,
                        obj.ToString(),
                        null
                    );
                }
            }
            private void Update_EastWestMatchScore(global::System.Nullable<global::BellaLin.Bridgemate3.Infrastructure.Helpers.MatchScoreLight> obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(
                        this.obj153,
                        obj.ToString(),
                        null
                    );
                }
            }
            private void Update_Contract(global::BellaLin.Bridge.Net5.Domain.BridgeContract obj, int phase)
            {
                if (obj != null)
                {
                    if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_Contract_DeclarerOrDeclaringSide(obj.DeclarerOrDeclaringSide, phase);
                    }
                    if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_Contract_LeadCardDescription(obj.LeadCardDescription, phase);
                    }
                }
                else if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    // Without a contract the declarer and lead are cleared, so a row does not keep the previous board's.
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj155, string.Empty, null);
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_SuitText_Source(this.obj156, string.Empty, null);
                }
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_SuitText_Source(
                        this.obj154,
                        (global::System.String)this.LookupConverter("ContractConverter").Convert((object)obj, typeof(string), null, null)
                        , null
                    );
                }
            }
            private void Update_Contract_DeclarerOrDeclaringSide(global::BellaLin.Bridge.Net5.Interfaces.PairOrPlayerDirection obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(
                        this.obj155,
                        (global::System.String)this.LookupConverter("DeclarerConverter").Convert((object)obj, typeof(string), null, null),
                        null
                    );
                }
            }
            private void Update_Contract_LeadCardDescription(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_SuitText_Source(
                        this.obj156,
                        obj,
                        null
                    );
                }
            }
            private void Update_BoardLabel(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(
                        this.obj157,
                        obj,
                        null
                    );
                }
            }
            /// <summary>
            /// MainUI_obj151_BindingsTracking
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class MainUI_obj151_BindingsTracking
            {
                System.WeakReference<MainUI_obj151_Bindings> weakRefToBindingObj;

                public MainUI_obj151_BindingsTracking(MainUI_obj151_Bindings obj)
                {
                    weakRefToBindingObj = new System.WeakReference<MainUI_obj151_Bindings>(obj);
                }

                public MainUI_obj151_Bindings TryGetBindingObject()
                {
                    MainUI_obj151_Bindings bindingObj = null;
                    if (weakRefToBindingObj != null)
                    {
                        weakRefToBindingObj.TryGetTarget(out bindingObj);
                        if (bindingObj == null)
                        {
                            weakRefToBindingObj = null;
                            ReleaseAllListeners();
                        }
                    }

                    return bindingObj;
                }

                public void ReleaseAllListeners()
                {
                    UpdateChildListeners_(null);
                }

                public void PropertyChanged_(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    MainUI_obj151_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propName = e.PropertyName;
                        var obj = sender as global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (obj != null)
                            {
                                bindings.Update_NorthSouthMatchScore(obj.NorthSouthMatchScore, DATA_CHANGED);
                                bindings.Update_EastWestMatchScore(obj.EastWestMatchScore, DATA_CHANGED);
                                bindings.Update_Contract(obj.Contract, DATA_CHANGED);
                                bindings.Update_BoardLabel(obj.BoardLabel, DATA_CHANGED);
                            }
                            return;
                        }
                        switch (propName)
                        {
                            case "NorthSouthMatchScore":
                            if (obj != null)
                            {
                                bindings.Update_NorthSouthMatchScore(obj.NorthSouthMatchScore, DATA_CHANGED);
                            }
                            break;
                            case "EastWestMatchScore":
                            if (obj != null)
                            {
                                bindings.Update_EastWestMatchScore(obj.EastWestMatchScore, DATA_CHANGED);
                            }
                            break;
                            case "Contract":
                            if (obj != null)
                            {
                                bindings.Update_Contract(obj.Contract, DATA_CHANGED);
                            }
                            break;
                            case "BoardLabel":
                            if (obj != null)
                            {
                                bindings.Update_BoardLabel(obj.BoardLabel, DATA_CHANGED);
                            }
                            break;
                            default:
                            break;
                        }
                    }
                }

                public void UpdateChildListeners_(global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound obj)
                {
                    MainUI_obj151_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        if (bindings.dataRoot != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)bindings.dataRoot).PropertyChanged -= PropertyChanged_;
                        }

                        if (obj != null)
                        {
                            bindings.dataRoot = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_;
                        }
                    }
                }
            };
        };
        /// <summary>
        /// MainUI_obj176_Bindings
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private partial class MainUI_obj176_Bindings :
            global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            IMainUI_Bindings
        {
            private global::BellaLin.BCS.UI.Viewmodels.ObservableSeat dataRoot;
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);
            private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
            private bool removedDataContextHandler = false;

            private global::System.WeakReference obj176;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj177;
            private string obj177TextDeferredValue;
            private global::BellaLin.Framework.WinUI.Controls.ConfirmButton obj178;
            private global::Microsoft.UI.Xaml.Visibility obj178VisibilityDeferredValue;
            private global::System.Windows.Input.ICommand obj178CommandDeferredValue;
            private object obj178CommandParameterDeferredValue;
            private global::Microsoft.UI.Xaml.Controls.Button obj179;
            private global::Microsoft.UI.Xaml.Visibility obj179VisibilityDeferredValue;
            private object obj179TagDeferredValue;
            private global::Microsoft.UI.Xaml.Controls.Viewbox obj180;
            private global::Microsoft.UI.Xaml.Visibility obj180VisibilityDeferredValue;
            private global::Microsoft.UI.Xaml.Controls.SymbolIcon obj181;
            private global::Microsoft.UI.Xaml.Media.Brush obj181ForegroundDeferredValue;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj182;
            private string obj182TextDeferredValue;

            private MainUI_obj176_BindingsTracking bindingsTracking;

            private System.Collections.Generic.Queue<System.Action> UnloadableBindingSourcesToUpdate = new System.Collections.Generic.Queue<System.Action>();

            public MainUI_obj176_Bindings()
            {
                this.bindingsTracking = new MainUI_obj176_BindingsTracking(this);
            }

            /// <summary>
            /// Connect(int connectionId, object target)
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                switch (connectionId)
                {
                    case 176:
                    {
                        this.obj176 = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target));
                    }
                    break;
                    case 177:
                    {
                        this.obj177 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target)
                            ;
                        if (this.obj177 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj177, obj177TextDeferredValue, null);
                        }
                    }
                    break;
                    case 178:
                    {
                        this.obj178 =
                            global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.ConfirmButton>(target)
                            ;
                        if(this.obj178 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj178, this.obj178VisibilityDeferredValue);
                        }
                        if(this.obj178 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(this.obj178, this.obj178CommandDeferredValue, null);
                        }
                        if(this.obj178 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_CommandParameter(this.obj178, this.obj178CommandParameterDeferredValue, null);
                        }
                        UnloadableBindingSourcesToUpdate.Enqueue(() =>
                            {
                                this.Update_btnRemovePlayer(
                                    this.obj178,
                                    NOT_PHASED);
                            }
                        );
                    }
                    break;
                    case 179:
                    {
                        this.obj179 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target)
                            ;
                        if (this.obj179 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj179, obj179VisibilityDeferredValue);
                        }
                        if (this.obj179 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_FrameworkElement_Tag(this.obj179, obj179TagDeferredValue, null);
                        }
                    }
                    break;
                    case 180:
                    {
                        this.obj180 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Viewbox>(target)
                            ;
                        if (this.obj180 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj180, obj180VisibilityDeferredValue);
                        }
                    }
                    break;
                    case 181:
                    {
                        this.obj181 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.SymbolIcon>(target)
                            ;
                        if (this.obj181 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_IconElement_Foreground(this.obj181, obj181ForegroundDeferredValue, null);
                        }
                    }
                    break;
                    case 182:
                    {
                        this.obj182 =
                            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target)
                            ;
                        if (this.obj182 != null)
                        {
                            global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj182, obj182TextDeferredValue, null);
                        }
                    }
                    break;
                    default:
                    break;
                }
            }
            /// <summary>
            /// GetBindingConnector(int connectionId, object target)
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            /// <summary>
            /// DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            /// </summary>
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    this.Update();
                }
            }

            /// <summary>
            /// ProcessBinding(uint phase)
            /// </summary>
            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            /// <summary>
            /// ProcessBindings(ContainerContentChangingEventArgs args)
            /// </summary>
            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
                return nextPhase;
            }

            /// <summary>
            /// ResetTemplate()
            /// </summary>
            public void ResetTemplate()
            {
                Recycle();
            }

            /// <summary>
            /// ProcessBindings(item, itemIndex, phase, nextPhase)
            /// </summary>
            public void ProcessBindings(global::System.Object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                switch (phase)
                {
                    case (0):
                    {
                        nextPhase = -1;
                        SetDataRoot(item);
                        if (!removedDataContextHandler)
                        {
                            removedDataContextHandler = true;
                            global::Microsoft.UI.Xaml.Controls.Grid rootElement = (obj176.Target as global::Microsoft.UI.Xaml.Controls.Grid);
                            if (rootElement != null)
                            {
                                rootElement.DataContextChanged -= DataContextChangedHandler;
                            }
                        }

                        this.initialized = true;
                    }
                    break;
                }
                Update_(global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Viewmodels.ObservableSeat>(item), 1 << (int)phase);
            }

            /// <summary>
            /// Recycle()
            /// </summary>
            public void Recycle()
            {
                this.bindingsTracking.ReleaseAllListeners();
            }

            public void Initialize()
            {
                if (!initialized)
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
                    case 176:
                    {
                        if (this.obj176 != null)
                        {
                            this.obj176 = null;
                        }
                        DisconnectUnloadedObject(177);
                        DisconnectUnloadedObject(178);
                        DisconnectUnloadedObject(179);
                        DisconnectUnloadedObject(180);
                    }
                    break;
                    case 177:
                    {
                        if (this.obj177 != null)
                        {
                            this.obj177TextDeferredValue = obj177.Text;
                            this.obj177 = null;
                        }
                    }
                    break;
                    case 178:
                    {
                        if (this.obj178 != null)
                        {
                            this.obj178VisibilityDeferredValue = this.obj178.Visibility;
                            this.obj178CommandDeferredValue = this.obj178.Command;
                            this.obj178CommandParameterDeferredValue = this.obj178.CommandParameter;
                            this.obj178 = null;
                        }
                        DisconnectUnloadedObject(181);
                        DisconnectUnloadedObject(182);
                        UnloadableBindingSourcesToUpdate.Enqueue(() =>
                            {
                                this.Update_btnRemovePlayer(
                                    null,
                                    NOT_PHASED);
                            }
                        );
                    }
                    break;
                    case 179:
                    {
                        if (this.obj179 != null)
                        {
                            this.obj179VisibilityDeferredValue = this.obj179.Visibility;
                            this.obj179TagDeferredValue = this.obj179.Tag;
                            this.obj179 = null;
                        }
                    }
                    break;
                    case 180:
                    {
                        if (this.obj180 != null)
                        {
                            this.obj180VisibilityDeferredValue = this.obj180.Visibility;
                            this.obj180 = null;
                        }
                    }
                    break;
                    case 181:
                    {
                        if (this.obj181 != null)
                        {
                            this.obj181ForegroundDeferredValue = this.obj181.Foreground;
                            this.obj181 = null;
                        }
                    }
                    break;
                    case 182:
                    {
                        if (this.obj182 != null)
                        {
                            this.obj182TextDeferredValue = obj182.Text;
                            this.obj182 = null;
                        }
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
                    this.dataRoot = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Viewmodels.ObservableSeat>(newDataRoot);
                    return true;
                }
                return false;
            }

            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                this.converterLookupRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }

            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                if (this.localResources == null)
                {
                    converterLookupRoot.TryGetTarget(out global::Microsoft.UI.Xaml.FrameworkElement fe);
                    this.localResources = fe.Resources;
                    this.converterLookupRoot = null;
                }

                return this.localResources.ContainsKey(key) ? (global::Microsoft.UI.Xaml.Data.IValueConverter)this.localResources[key] : (global::Microsoft.UI.Xaml.Data.IValueConverter)global::Microsoft.UI.Xaml.Application.Current.Resources[key];
            }

            private void CompleteUpdate(int phase)
            {
                // do remaining work for bindings that have failed to update when not loaded

                while (UnloadableBindingSourcesToUpdate.Count > 0)
                {
                    UnloadableBindingSourcesToUpdate.Dequeue()();
                }
                return;
            }

            private void Update_(global::BellaLin.BCS.UI.Viewmodels.ObservableSeat obj, int phase)
            {
                var isBoundOBJ = this;
                this.bindingsTracking.UpdateChildListeners_(obj);

                if (obj != null)
                {
                    if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_PlayerNumber(obj.PlayerNumber, phase);
                        Update_CanBeRemoved(obj.CanBeRemoved, phase);
                        Update_RemoveCommand(obj.RemoveCommand, phase);
                        Update_IsEditable(obj.IsEditable, phase);
                        Update_IsReadOnly(obj.IsReadOnly, phase);
                    }
                }
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    if (this.obj178 != null)
                    {
                        global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_CommandParameter(
                            this.obj178,
                            obj,
                            null
                        );
                    }
                    else
                    {
                        obj178CommandParameterDeferredValue = obj;
                    }
                    if (this.obj179 != null)
                    {
                        global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_FrameworkElement_Tag(
                            this.obj179,
                            obj,
                            null
                        );
                    }
                    else
                    {
                        obj179TagDeferredValue = obj;
                    }
                }
                Update_btnRemovePlayer(isBoundOBJ.obj178, phase);
                CompleteUpdate(phase);
            }
            private void Update_PlayerNumber(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    if (this.obj177 != null)
                    {
                        global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(
                            this.obj177,
                            obj,
                            null
                        );
                    }
                    else
                    {
                        obj177TextDeferredValue = obj;
                    }
                }
            }
            private void Update_CanBeRemoved(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    Update_CanBeRemoved_Cast_CanBeRemoved_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
            private void Update_CanBeRemoved_Cast_CanBeRemoved_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    if (this.obj178 != null)
                    {
                        global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(
                            this.obj178,
                            obj
                        );
                    }
                    else
                    {
                        obj178VisibilityDeferredValue = obj;
                    }
                }
            }
            private void Update_RemoveCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand<global::BellaLin.BCS.UI.Viewmodels.ObservableSeat> obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_RemoveCommand(obj);

                if (obj != null)
                {
                    if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_RemoveCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    if (this.obj178 != null)
                    {
                        global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(
                            this.obj178,
                            obj,
                            null
                        );
                    }
                    else
                    {
                        obj178CommandDeferredValue = obj;
                    }
                }
            }
            private void Update_IsEditable(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    Update_IsEditable_Cast_IsEditable_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
            private void Update_IsEditable_Cast_IsEditable_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    if (this.obj179 != null)
                    {
                        global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(
                            this.obj179,
                            obj
                        );
                    }
                    else
                    {
                        obj179VisibilityDeferredValue = obj;
                    }
                }
            }
            private void Update_IsReadOnly(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    Update_IsReadOnly_Cast_IsReadOnly_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
        };
    }
}

#pragma warning restore 1591
