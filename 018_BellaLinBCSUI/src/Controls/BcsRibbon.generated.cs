#pragma warning disable 1591

#nullable disable

namespace BellaLin.BCS.UI.Controls
{
    partial class BcsRibbon : Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private class BcsRibbon_obj154_Bindings :
            Microsoft.UI.Xaml.IDataTemplateExtension,
            Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            Microsoft.UI.Xaml.Markup.IComponentConnector,
            IBcsRibbon_Bindings
        {
            private global::BellaLin.BCS.UI.Viewmodels.LanAddress dataRoot;
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);

            private bool removedDataContextHandler = false;
            private global::System.WeakReference obj154;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj155;
    
            private BcsRibbon_obj154_BindingsTracking bindingsTracking;
    
            public BcsRibbon_obj154_Bindings()
            {
                bindingsTracking = new BcsRibbon_obj154_BindingsTracking(this);
            }

            // IComponentConnector    
            public void Connect(int connectionId, object target)
            {
            switch(connectionId)
            {
                case 154:
                    obj154 = new global::System.WeakReference((global::Microsoft.UI.Xaml.Controls.Grid)target);
                    break;
                case 155:
                    obj155 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                    break;
            }
            }

            // IDataTemplateComponent
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
    
                return returnValue;

            }

            // DataTemplate-level event handler for tracking datacontext changes.
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    Update();
                }
            }

            // IDataTemplateComponent
            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            public void ResetTemplate()
            {
                Recycle();
            }

            // IDataTemplateComponent
            public void ProcessBindings(global::System.Object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;
                    // Set DataContext property and handle NOT_PHASED and DATA_CHANGED phases.
                    SetDataRoot(item);

                    if (!removedDataContextHandler)
                    {
                        removedDataContextHandler = true;
                        if (obj154.Target is global::Microsoft.UI.Xaml.Controls.Grid element154)
                        {
                            element154.DataContextChanged -= DataContextChangedHandler;
                        }
                    }
        
                    initialized = true;
                }

                Update_((global::BellaLin.BCS.UI.Viewmodels.LanAddress) item, 1 << (int)phase);
            }


            // IDataTemplateComponent
            public void Recycle()
            {
                bindingsTracking.ReleaseAllListeners();
            }

            // Initial Loading of Bindings
            public void Initialize()
            {
                if (!initialized)
                {
                    Update();
                }
            }

            public void Update()
            {
                Update_(dataRoot, NOT_PHASED);
                initialized = true;
            }

            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    dataRoot = (global::BellaLin.BCS.UI.Viewmodels.LanAddress)newDataRoot;
                    return true;
                }
                return false;
            }

    
            private void Update_(global::BellaLin.BCS.UI.Viewmodels.LanAddress obj, int phase)
            {
    
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_Display(obj.Display, phase);

                    }
                }
            }
            private void Update_Display(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj155, obj, null);
                }
            }
    
    
            [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class BcsRibbon_obj154_BindingsTracking
            {
                /// <summary>
                /// Binding object that belongs to the same template. They rely on each other to propagate changes.
                /// </summary>
                System.WeakReference<BcsRibbon.BcsRibbon_obj154_Bindings> weakRefToBindingObj;
                public BcsRibbon_obj154_BindingsTracking(BcsRibbon.BcsRibbon_obj154_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<BcsRibbon.BcsRibbon_obj154_Bindings>(obj);
                }
                public BcsRibbon.BcsRibbon_obj154_Bindings TryGetBindingObject()
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.BcsRibbon_obj154_Bindings bindingObj = null;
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
                }
            };
        }
    
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private class BcsRibbon_obj192_Bindings :
            Microsoft.UI.Xaml.IDataTemplateExtension,
            Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            Microsoft.UI.Xaml.Markup.IComponentConnector,
            IBcsRibbon_Bindings
        {
            private string dataRoot;
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);
            private bool removedDataContextHandler = false;
            private global::System.WeakReference obj192;
    
            private BcsRibbon_obj192_BindingsTracking bindingsTracking;
    
            public BcsRibbon_obj192_Bindings()
            {
                bindingsTracking = new BcsRibbon_obj192_BindingsTracking(this);
            }

            // IComponentConnector    
            public void Connect(int connectionId, object target)
            {
            switch(connectionId)
            {
                case 192:
                    obj192 = new global::System.WeakReference((global::Microsoft.UI.Xaml.Controls.TextBlock)target);
                    break;
            }
            }

            // IDataTemplateComponent
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
    
                return returnValue;

            }

            // DataTemplate-level event handler for tracking datacontext changes.
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    Update();
                }
            }

            // IDataTemplateComponent
            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            public void ResetTemplate()
            {
                Recycle();
            }

            // IDataTemplateComponent
            public void ProcessBindings(global::System.Object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;

                    // Set DataContext property and handle NOT_PHASED and DATA_CHANGED phases.
                    SetDataRoot(item);
                    if (!removedDataContextHandler)
                    {
                        removedDataContextHandler = true;
                        if (obj192.Target is global::Microsoft.UI.Xaml.Controls.TextBlock element192)
                        {
                            element192.DataContextChanged -= DataContextChangedHandler;
                        }
                    }
                    initialized = true;
                }

                Update_((global::System.String) item, 1 << (int)phase);
            }

            // IDataTemplateComponent
            public void Recycle()
            {
                bindingsTracking.ReleaseAllListeners();
            }

            // Initial Loading of Bindings
            public void Initialize()
            {
                if (!initialized)
                {
                    Update();
                }
            }

            public void Update()
            {
                Update_(dataRoot, NOT_PHASED);
                initialized = true;
            }

            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    dataRoot = (global::System.String)newDataRoot;
                    return true;
                }
                return false;
            }

            private void Update_(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    if (obj192.Target as global::Microsoft.UI.Xaml.Controls.TextBlock is global::Microsoft.UI.Xaml.Controls.TextBlock element192)
                    {
                        global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(element192, obj, null);
                    }
                }
            }

            [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class BcsRibbon_obj192_BindingsTracking
            {
                /// <summary>
                /// Binding object that belongs to the same template. They rely on each other to propagate changes.
                /// </summary>
                System.WeakReference<BcsRibbon.BcsRibbon_obj192_Bindings> weakRefToBindingObj;
                public BcsRibbon_obj192_BindingsTracking(BcsRibbon.BcsRibbon_obj192_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<BcsRibbon.BcsRibbon_obj192_Bindings>(obj);
                }
                public BcsRibbon.BcsRibbon_obj192_Bindings TryGetBindingObject()
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.BcsRibbon_obj192_Bindings bindingObj = null;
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
                }
            };
        }
    
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private class BcsRibbon_obj181_Bindings :
            Microsoft.UI.Xaml.IDataTemplateExtension,
            Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            Microsoft.UI.Xaml.Markup.IComponentConnector,
            IBcsRibbon_Bindings
        {
            private global::BellaLin.BCS.UI.Viewmodels.MonitoringErrorViewmodel dataRoot;
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);
            private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
            private bool removedDataContextHandler = false;
            private global::System.WeakReference obj181;
            private global::BellaLin.BCS.UI.Controls.StatusDot obj182;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj183;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj184;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj185;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj186;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj187;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj188;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj189;
            private global::Microsoft.UI.Xaml.Controls.Button obj190;
    
            private BcsRibbon_obj181_BindingsTracking bindingsTracking;
    
            public BcsRibbon_obj181_Bindings()
            {
                bindingsTracking = new BcsRibbon_obj181_BindingsTracking(this);
            }

            // IComponentConnector    
            public void Connect(int connectionId, object target)
            {
            switch(connectionId)
            {
                case 181:
                    obj181 = new global::System.WeakReference((global::Microsoft.UI.Xaml.Controls.Border)target);
                    break;
                case 182:
                    obj182 = (global::BellaLin.BCS.UI.Controls.StatusDot)target;
                    break;
                case 183:
                    obj183 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                    break;
                case 184:
                    obj184 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                    break;
                case 185:
                    obj185 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                    break;
                case 186:
                    obj186 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                    break;
                case 187:
                    obj187 = (global::Microsoft.UI.Xaml.Controls.ItemsControl)target;
                    break;
                case 188:
                    obj188 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                    break;
                case 189:
                    obj189 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                    break;
                case 190:
                    obj190 = (global::Microsoft.UI.Xaml.Controls.Button)target;
                    break;
            }
            }

            // IDataTemplateComponent
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
    
                return returnValue;

            }

            // DataTemplate-level event handler for tracking datacontext changes.
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    Update();
                }
            }

            // IDataTemplateComponent
            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            public void ResetTemplate()
            {
                Recycle();
            }

            // IDataTemplateComponent
            public void ProcessBindings(global::System.Object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;

                    // Set DataContext property and handle NOT_PHASED and DATA_CHANGED phases.
                    SetDataRoot(item);

                    if (!removedDataContextHandler)
                    {
                        removedDataContextHandler = true;
                        if (obj181.Target is global::Microsoft.UI.Xaml.Controls.Border element181)
                        {
                            element181.DataContextChanged -= DataContextChangedHandler;
                        }
                    }
                    initialized = true;
                }
                Update_((global::BellaLin.BCS.UI.Viewmodels.MonitoringErrorViewmodel) item, 1 << (int)phase);
            }

            // IDataTemplateComponent
            public void Recycle()
            {
                bindingsTracking.ReleaseAllListeners();
            }

            // Initial Loading of Bindings
            public void Initialize()
            {
                if (!initialized)
                {
                    Update();
                }
            }

            public void Update()
            {
                Update_(dataRoot, NOT_PHASED);
                initialized = true;
            }

            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    dataRoot = (global::BellaLin.BCS.UI.Viewmodels.MonitoringErrorViewmodel)newDataRoot;
                    return true;
                }
                return false;
            }
            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                converterLookupRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }

            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                if (localResources == null)
                {
                    global::Microsoft.UI.Xaml.FrameworkElement lookupRoot;
                    converterLookupRoot.TryGetTarget(out lookupRoot);
                    localResources = lookupRoot.Resources;
                    converterLookupRoot = null;
                }
                return (global::Microsoft.UI.Xaml.Data.IValueConverter)(localResources.ContainsKey(key) ? localResources[key] : global::Microsoft.UI.Xaml.Application.Current.Resources[key]);
            }

            private void Update_(global::BellaLin.BCS.UI.Viewmodels.MonitoringErrorViewmodel obj, int phase)
            {
    
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_Severity(obj.Severity, phase);

                        Update_Title(obj.Title, phase);

                        Update_Time(obj.Time, phase);

                        Update_Subject(obj.Subject, phase);

                        Update_HasSubject(obj.HasSubject, phase);

                        Update_Explanation(obj.Explanation, phase);

                        Update_Items(obj.Items, phase);

                        Update_HasItems(obj.HasItems, phase);

                        Update_Reason(obj.Reason, phase);

                        Update_HasReason(obj.HasReason, phase);

                        Update_Advice(obj.Advice, phase);

                        Update_DismissCommand(obj.DismissCommand, phase);

                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_CommandParameter(obj190, obj, null);
                }
            }
            private void Update_Severity(LED.LEDStatus obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_StatusDot_Status(obj182, obj);
                }
            }
            private void Update_Title(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj183, obj, null);
                }
            }
            private void Update_Time(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj184, obj, null);
                }
            }
            private void Update_Subject(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj185, obj, null);
                }
            }
            private void Update_HasSubject(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj185, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void Update_Explanation(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj186, obj, null);
                }
            }
            private void Update_Items(global::System.Collections.Generic.IReadOnlyList<global::System.String> obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj187, obj, null);
                }
            }
            private void Update_HasItems(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj187, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void Update_Reason(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj188, obj, null);
                }
            }
            private void Update_HasReason(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj188, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void Update_Advice(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj189, obj, null);
                }
            }
            private void Update_DismissCommand(global::BellaLin.Framework.WinUI.Commands.UndoableCommand obj, int phase)
            {
                bindingsTracking.UpdateChildListeners_DismissCommand(obj);

                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj190, obj, null);
                }
            }
    
    
            [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class BcsRibbon_obj181_BindingsTracking
            {
                /// <summary>
                /// Binding object that belongs to the same template. They rely on each other to propagate changes.
                /// </summary>
                global::System.WeakReference<BcsRibbon.BcsRibbon_obj181_Bindings> weakRefToBindingObj;
                global::BellaLin.Framework.WinUI.Commands.UndoableCommand cache_DismissCommand = null;
                public BcsRibbon_obj181_BindingsTracking(BcsRibbon.BcsRibbon_obj181_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<BcsRibbon.BcsRibbon_obj181_Bindings>(obj);
                }
                public BcsRibbon.BcsRibbon_obj181_Bindings TryGetBindingObject()
                {
                    global::BellaLin.BCS.UI.Controls.BcsRibbon.BcsRibbon_obj181_Bindings bindingObj = null;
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
                    UpdateChildListeners_DismissCommand(null);
                }

                public void PropertyChanged_DismissCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    TryGetBindingObject();
                }
                public void UpdateChildListeners_DismissCommand(global::BellaLin.Framework.WinUI.Commands.UndoableCommand obj)
                {
                    if (obj != cache_DismissCommand)
                    {
                        if (cache_DismissCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_DismissCommand).PropertyChanged -= PropertyChanged_DismissCommand;
                            cache_DismissCommand = null;
                        }
                        if (obj != null)
                        {
                            cache_DismissCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_DismissCommand;
                        }
                    }
                }
            };
        }
    }
}

#pragma warning restore 1591
