#pragma warning disable 1591

using WinRT;

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// OptionsDialogControl.
    /// </summary>
    public sealed partial class OptionsDialogControl : global::Microsoft.UI.Xaml.Controls.UserControl, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        /// <summary>
        /// OptionsDialogControl.OptionsDialogControl_obj61_Bindings
        /// </summary>
        private partial class OptionsDialogControl_obj61_Bindings: global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, IOptionsDialogControl_Bindings
        {
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public OptionsDialogControl_obj61_Bindings()
            {
                bindingsTracking = new OptionsDialogControl_obj61_BindingsTracking(this);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 61:
                        {
                            this.obj61 = new global::System.WeakReference(target.As<global::Microsoft.UI.Xaml.Controls.Grid>());
                        }
                        break;
                    case 62:
                        {
                            this.obj62 = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                        }
                        break;
                    case 63:
                        {
                            this.obj63 = target.As<global::Microsoft.UI.Xaml.Controls.TextBox>();
                        }
                        break;
                    case 64:
                        {
                            this.obj64 = target.As<global::Microsoft.UI.Xaml.Controls.FontIcon>();
                        }
                        break;
                    default:
                        break;
                }
                return;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    Update();
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public bool ProcessBinding(uint phase)
            {
                return false;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void ResetTemplate()
            {
                Recycle();
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == (0))
                {
                    nextPhase = -1;
                    SetDataRoot(item);
                    if (!removedDataContextHandler)
                    {
                        removedDataContextHandler = true;
                        global::Microsoft.UI.Xaml.Controls.Grid element_obj61 = this.obj61.Target as global::Microsoft.UI.Xaml.Controls.Grid;
                        if (element_obj61 != null)
                            element_obj61.DataContextChanged -= DataContextChangedHandler;
                    }
                    initialized = true;
                }
                Update_(item.As<global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel>(), 1 << phase);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void Recycle()
            {
                bindingsTracking.ReleaseAllListeners();
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void Initialize()
            {
                if (!initialized)
                    Update();
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void Update()
            {
                Update_(dataRoot, NOT_PHASED);
                initialized = true;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new System.ArgumentException("No unloadable elements to disconnect.");
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    dataRoot = newDataRoot.As<global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel>();
                    return true;
                }
                return false;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                this.converterLookupRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                if (localResources == null)
                {
                    converterLookupRoot.TryGetTarget(out var root);
                    localResources = root.Resources;
                    converterLookupRoot = null;
                }
                return (global::Microsoft.UI.Xaml.Data.IValueConverter)(localResources.ContainsKey(key) ? localResources[key] : global::Microsoft.UI.Xaml.Application.Current.Resources[key]);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void Update_(global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel obj, int phase)
            {
                bindingsTracking.UpdateChildListeners_(obj);
                if (obj != null)
                {
                    if((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_Name(obj.Name, phase);
                        Update_NameEditingInProgress(obj.NameEditingInProgress, phase);
                        Update_IsDefault(obj.IsDefault, phase);
                    }
                }
            }
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void Update_Name(global::System.String obj, int phase)
            {
                if((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj62,  obj, null);
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj63,  obj, null);
                }
            }
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void Update_NameEditingInProgress(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj62,  ((global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisConverter").Convert( obj, typeof(global::Microsoft.UI.Xaml.Visibility), "inverted", null)));
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj63,  ((global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisConverter").Convert( obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null)));
                }
            }
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void Update_IsDefault(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj64,  ((global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisConverter").Convert( obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null)));
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private class OptionsDialogControl_obj61_BindingsTracking
            {
                global::System.WeakReference<OptionsDialogControl_obj61_Bindings> weakRefToBindingObj; 

                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public OptionsDialogControl_obj61_BindingsTracking(OptionsDialogControl_obj61_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<OptionsDialogControl_obj61_Bindings>(obj);
                }

                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public OptionsDialogControl_obj61_Bindings TryGetBindingObject()
                {
                    OptionsDialogControl_obj61_Bindings bindingObj = null;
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

                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public void ReleaseAllListeners()
                {
                     UpdateChildListeners_(null);
                 }

                 [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                 [global::System.Diagnostics.DebuggerNonUserCode]
                 public void PropertyChanged_(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                 {
                     OptionsDialogControl_obj61_Bindings bindings = TryGetBindingObject();
                     if (bindings != null)
                     {
                         string propName = e.PropertyName;
                         global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel data = sender as global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel;
                         if (string.IsNullOrEmpty(propName))
                         {
                            if(data != null)
                            {
                                bindings.Update_Name(data.Name, DATA_CHANGED);
                                bindings.Update_NameEditingInProgress(data.NameEditingInProgress, DATA_CHANGED);
                                bindings.Update_IsDefault(data.IsDefault, DATA_CHANGED);
                            }
                         }
                         else
                         {
                             switch (propName)
                             {
                                case @"Name":
                                    {
                                        if(data != null)
                                            bindings.Update_Name(data.Name, DATA_CHANGED);
                                    }
                                    break;
                                case @"NameEditingInProgress":
                                    {
                                        if(data != null)
                                            bindings.Update_NameEditingInProgress(data.NameEditingInProgress, DATA_CHANGED);
                                    }
                                    break;
                                case @"IsDefault":
                                    {
                                        if(data != null)
                                            bindings.Update_IsDefault(data.IsDefault, DATA_CHANGED);
                                    }
                                    break;
                                default:
                                    break;
                             }
                         }
                     }
                 }

                 [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                 [global::System.Diagnostics.DebuggerNonUserCode]
                 public void UpdateChildListeners_(global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel obj)
                 {
                     OptionsDialogControl_obj61_Bindings bindings = TryGetBindingObject();
                     if (bindings != null)
                     {
                         if (bindings.dataRoot != null)
                         {
                             ((global::System.ComponentModel.INotifyPropertyChanged)bindings.dataRoot).PropertyChanged -= PropertyChanged_;
                         }
                         if(obj != null)
                         {
                             bindings.dataRoot = obj;
                             ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_;
                        }
                    }
                }
            }
        };

        /// <summary>
        /// OptionsDialogControl.OptionsDialogControl_obj79_Bindings
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private class OptionsDialogControl_obj79_Bindings: global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, IOptionsDialogControl_Bindings
        {
            private global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel dataRoot;

            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);

            private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
            private bool removedDataContextHandler;
            private global::System.WeakReference obj79;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj80;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj81;
            private global::Microsoft.UI.Xaml.Controls.FontIcon obj82;

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            private OptionsDialogControl_obj79_BindingsTracking bindingsTracking;

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public OptionsDialogControl_obj79_Bindings()
            {
                bindingsTracking = new OptionsDialogControl_obj79_BindingsTracking(this);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 79:
                        {
                            this.obj79 = new global::System.WeakReference(target.As<global::Microsoft.UI.Xaml.Controls.Grid>());
                        }
                        break;
                    case 80:
                        {
                            this.obj80 = target.As<global::Microsoft.UI.Xaml.Controls.TextBlock>();
                        }
                        break;
                    case 81:
                        {
                            this.obj81 = target.As<global::Microsoft.UI.Xaml.Controls.TextBox>();
                        }
                        break;
                    case 82:
                        {
                            this.obj82 = target.As<global::Microsoft.UI.Xaml.Controls.FontIcon>();
                        }
                        break;
                    default:
                        break;
                }
                return;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    Update();
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public bool ProcessBinding(uint phase)
            {
                return false;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void ResetTemplate()
            {
                Recycle();
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == (0))
                {
                    nextPhase = -1;
                    SetDataRoot(item);
                    if (!removedDataContextHandler)
                    {
                        removedDataContextHandler = true;
                        global::Microsoft.UI.Xaml.Controls.Grid element_obj79 = this.obj79.Target as global::Microsoft.UI.Xaml.Controls.Grid;
                        if (element_obj79 != null)
                            element_obj79.DataContextChanged -= DataContextChangedHandler;
                    }
                    initialized = true;
                }
                Update_(item.As<global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel>(), 1 << phase);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void Recycle()
            {
                bindingsTracking.ReleaseAllListeners();
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void Initialize()
            {
                if (!initialized)
                    Update();
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void Update()
            {
                Update_(dataRoot, NOT_PHASED);
                initialized = true;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new System.ArgumentException("No unloadable elements to disconnect.");
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    dataRoot = newDataRoot.As<global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel>();
                    return true;
                }
                return false;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                this.converterLookupRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                if (localResources == null)
                {
                    converterLookupRoot.TryGetTarget(out var root);
                    localResources = root.Resources;
                    converterLookupRoot = null;
                }
                return (global::Microsoft.UI.Xaml.Data.IValueConverter)(localResources.ContainsKey(key) ? localResources[key] : global::Microsoft.UI.Xaml.Application.Current.Resources[key]);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void Update_(global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel obj, int phase)
            {
                bindingsTracking.UpdateChildListeners_(obj);
                if (obj != null)
                {
                    if((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_Name(obj.Name, phase);
                        Update_NameEditingInProgress(obj.NameEditingInProgress, phase);
                        Update_IsDefault(obj.IsDefault, phase);
                    }
                }
            }
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void Update_Name(global::System.String obj, int phase)
            {
                if((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj80,  obj, null);
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj81,  obj, null);
                }
            }
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void Update_NameEditingInProgress(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj80,  ((global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisConverter").Convert( obj, typeof(global::Microsoft.UI.Xaml.Visibility), "inverted", null)));
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj81,  ((global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisConverter").Convert( obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null)));
                }
            }
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void Update_IsDefault(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj82,  ((global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisConverter").Convert( obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null)));
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private class OptionsDialogControl_obj79_BindingsTracking
            {
                global::System.WeakReference<OptionsDialogControl_obj79_Bindings> weakRefToBindingObj; 

                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public OptionsDialogControl_obj79_BindingsTracking(OptionsDialogControl_obj79_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<OptionsDialogControl_obj79_Bindings>(obj);
                }

                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public OptionsDialogControl_obj79_Bindings TryGetBindingObject()
                {
                    OptionsDialogControl_obj79_Bindings bindingObj = null;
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

                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public void ReleaseAllListeners()
                {
                     UpdateChildListeners_(null);
                 }

                 [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                 [global::System.Diagnostics.DebuggerNonUserCode]
                 public void PropertyChanged_(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                 {
                     OptionsDialogControl_obj79_Bindings bindings = TryGetBindingObject();
                     if (bindings != null)
                     {
                         string propName = e.PropertyName;
                         global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel data = sender as global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel;
                         if (string.IsNullOrEmpty(propName))
                         {
                            if(data != null)
                            {
                                bindings.Update_Name(data.Name, DATA_CHANGED);
                                bindings.Update_NameEditingInProgress(data.NameEditingInProgress, DATA_CHANGED);
                                bindings.Update_IsDefault(data.IsDefault, DATA_CHANGED);
                            }
                         }
                         else
                         {
                             switch (propName)
                             {
                                case @"Name":
                                    {
                                        if(data != null)
                                            bindings.Update_Name(data.Name, DATA_CHANGED);
                                    }
                                    break;
                                case @"NameEditingInProgress":
                                    {
                                        if(data != null)
                                            bindings.Update_NameEditingInProgress(data.NameEditingInProgress, DATA_CHANGED);
                                    }
                                    break;
                                case @"IsDefault":
                                    {
                                        if(data != null)
                                            bindings.Update_IsDefault(data.IsDefault, DATA_CHANGED);
                                    }
                                    break;
                                default:
                                    break;
                             }
                         }
                     }
                 }

                 [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
                 [global::System.Diagnostics.DebuggerNonUserCode]
                 public void UpdateChildListeners_(global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel obj)
                 {
                     OptionsDialogControl_obj79_Bindings bindings = TryGetBindingObject();
                     if (bindings != null)
                     {
                         if (bindings.dataRoot != null)
                         {
                             ((global::System.ComponentModel.INotifyPropertyChanged)bindings.dataRoot).PropertyChanged -= PropertyChanged_;
                         }
                         if(obj != null)
                         {
                             bindings.dataRoot = obj;
                             ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_;
                        }
                    }
                }
            }
        };

#if false // the obj1 binding class: its tracking class lacks its core (constructor, TryGetBindingObject, the cache fields, the Viewmodel listeners), which only the XAML compiler writes and no file of the repo holds
        /// <summary>
        /// OptionsDialogControl.OptionsDialogControl_obj1_Bindings
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        private partial class OptionsDialogControl_obj1_Bindings: global::Microsoft.UI.Xaml.Markup.IComponentConnector, IOptionsDialogControl_Bindings
        {
            private OptionsDialogControl dataRoot;

            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);

            private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
            private global::BellaLin.BCS.UI.Controls.BridgemateAppOptionsControl obj16;
            private global::BellaLin.BCS.UI.Controls.GeneralOptionsControl obj17;
            private global::BellaLin.BCS.UI.Controls.DataConnectorOptionsControl obj18;
            private global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl obj19;
            private global::BellaLin.BCS.UI.Controls.SuspiciousContractSettingsControl obj20;
            private global::BellaLin.BCS.UI.Controls.PagersControl obj21;
            private global::BellaLin.BCS.UI.Controls.RoundTimersOptionsControl obj22;
            private global::BellaLin.BCS.UI.Controls.LiveResultsOptionsControl obj23;
            private global::BellaLin.BCS.UI.Controls.ApplicationSettingsControl obj24;
            private global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl obj25;
            private global::Microsoft.UI.Xaml.Controls.Button obj26;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj27;
            private global::Microsoft.UI.Xaml.Controls.RadioButton obj28;
            private global::Microsoft.UI.Xaml.Controls.RadioButton obj29;
            private global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl obj30;
            private global::Microsoft.UI.Xaml.Controls.Button obj31;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj32;
            private global::Microsoft.UI.Xaml.Controls.RadioButton obj33;
            private global::Microsoft.UI.Xaml.Controls.RadioButton obj34;
            private global::Microsoft.UI.Xaml.Controls.ListViewItem obj35;
            private global::Microsoft.UI.Xaml.Controls.ListViewItem obj36;
            private global::Microsoft.UI.Xaml.Controls.ListView obj40;
            private global::Microsoft.UI.Xaml.Controls.Button obj41;
            private global::Microsoft.UI.Xaml.Controls.ListView obj48;
            private global::Microsoft.UI.Xaml.Controls.Button obj49;
            private global::Microsoft.UI.Xaml.Controls.Button obj50;
            private global::Microsoft.UI.Xaml.Controls.Flyout obj51;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj52;
            private global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem obj58;
            private global::Microsoft.UI.Xaml.Controls.ListView obj66;
            private global::Microsoft.UI.Xaml.Controls.Button obj67;
            private global::Microsoft.UI.Xaml.Controls.Button obj68;
            private global::Microsoft.UI.Xaml.Controls.Flyout obj69;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj70;
            private global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem obj76;

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            private OptionsDialogControl_obj1_BindingsTracking bindingsTracking;

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public OptionsDialogControl_obj1_Bindings()
            {
                bindingsTracking = new OptionsDialogControl_obj1_BindingsTracking(this);
            }
        };
#endif
    }
}

#pragma warning restore 1591
