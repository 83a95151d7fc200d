#pragma warning disable 1591
#pragma warning disable 419

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class MainUI :
        global::Microsoft.UI.Xaml.Controls.UserControl, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class MainUI_obj176_Bindings : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, MainUI.IMainUI_Bindings
        {
            private void Update_IsReadOnly_Cast_IsReadOnly_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 31) | (1 << 30) | 1)) != 0)
                {
                    if (this.obj180 != null)
                    {
                        MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj180, obj);
                    }
                    else
                    {
                        this.obj180VisibilityDeferredValue = obj;
                    }
                }
            }

            private void Update_btnRemovePlayer(global::BellaLin.Framework.WinUI.Controls.ConfirmButton obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_btnRemovePlayer(obj);
                if (obj != null)
                {
                    if ((phase & ((1 << 31) | (1 << 30) | 1)) != 0)
                    {
                        Update_btnRemovePlayer_AwaitsConfirmation(obj.AwaitsConfirmation, phase);
                    }
                }
            }

            private void Update_btnRemovePlayer_AwaitsConfirmation(bool obj, int phase)
            {
                if ((phase & ((1 << 31) | (1 << 30) | 1)) != 0)
                {
                    if (this.obj181 != null)
                    {
                        MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_IconElement_Foreground(this.obj181, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("ArmedIconTint").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    }
                    else
                    {
                        this.obj181ForegroundDeferredValue = (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("ArmedIconTint").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null);
                    }
                }
            }

            private void Update_RemoveCommand_CurrentCommandDescription(string obj, int phase)
            {
                if ((phase & ((1 << 31) | (1 << 30) | 1)) != 0)
                {
                    if (this.obj182 != null)
                    {
                        MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj182, obj, null);
                    }
                    else
                    {
                        this.obj182TextDeferredValue = obj;
                    }
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private class MainUI_obj176_BindingsTracking
            {
                private global::System.WeakReference<MainUI.MainUI_obj176_Bindings> weakRefToBindingObj;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand<global::BellaLin.BCS.UI.Viewmodels.ObservableSeat> cache_RemoveCommand = default;
                private global::BellaLin.Framework.WinUI.Controls.ConfirmButton cache_btnRemovePlayer = default;
                private long tokenDPC_btnRemovePlayer_AwaitsConfirmation;

                public MainUI_obj176_BindingsTracking(MainUI.MainUI_obj176_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<MainUI.MainUI_obj176_Bindings>(obj);
                }

                public MainUI.MainUI_obj176_Bindings TryGetBindingObject()
                {
                    MainUI.MainUI_obj176_Bindings bindingObject = null;
                    if (weakRefToBindingObj != null)
                    {
                        weakRefToBindingObj.TryGetTarget(out bindingObject);
                        if (bindingObject == null)
                        {
                            weakRefToBindingObj = null;
                            ReleaseAllListeners();
                        }
                    }
                    return bindingObject;
                }

                public void ReleaseAllListeners()
                {
                    UpdateChildListeners_(null);
                    UpdateChildListeners_RemoveCommand(null);
                    UpdateChildListeners_btnRemovePlayer(null);
                }

                public void PropertyChanged_(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    MainUI.MainUI_obj176_Bindings bindingObject = TryGetBindingObject();
                    if (bindingObject != null)
                    {
                        string propName = e.PropertyName;
                        global::BellaLin.BCS.UI.Viewmodels.ObservableSeat typedSender = sender as global::BellaLin.BCS.UI.Viewmodels.ObservableSeat;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (typedSender != null)
                            {
                                bindingObject.Update_PlayerNumber(typedSender.PlayerNumber, DATA_CHANGED);
                                bindingObject.Update_CanBeRemoved(typedSender.CanBeRemoved, DATA_CHANGED);
                                bindingObject.Update_RemoveCommand(typedSender.RemoveCommand, DATA_CHANGED);
                                bindingObject.Update_IsEditable(typedSender.IsEditable, DATA_CHANGED);
                                bindingObject.Update_IsReadOnly(typedSender.IsReadOnly, DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propName)
                            {
                                case "PlayerNumber":
                                    if (typedSender != null)
                                    {
                                        bindingObject.Update_PlayerNumber(typedSender.PlayerNumber, DATA_CHANGED);
                                    }
                                    break;

                                case "CanBeRemoved":
                                    if (typedSender != null)
                                    {
                                        bindingObject.Update_CanBeRemoved(typedSender.CanBeRemoved, DATA_CHANGED);
                                    }
                                    break;

                                case "RemoveCommand":
                                    if (typedSender != null)
                                    {
                                        bindingObject.Update_RemoveCommand(typedSender.RemoveCommand, DATA_CHANGED);
                                    }
                                    break;

                                case "IsEditable":
                                    if (typedSender != null)
                                    {
                                        bindingObject.Update_IsEditable(typedSender.IsEditable, DATA_CHANGED);
                                    }
                                    break;

                                case "IsReadOnly":
                                    if (typedSender != null)
                                    {
                                        bindingObject.Update_IsReadOnly(typedSender.IsReadOnly, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                        bindingObject.CompleteUpdate(DATA_CHANGED);
                    }
                }

                public void UpdateChildListeners_(BellaLin.BCS.UI.Viewmodels.ObservableSeat obj)
                {
                    MainUI.MainUI_obj176_Bindings bindingObject = TryGetBindingObject();
                    if (bindingObject != null)
                    {
                        if (bindingObject.dataRoot != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)bindingObject.dataRoot).PropertyChanged -= PropertyChanged_;
                        }
                        if (obj != null)
                        {
                            bindingObject.dataRoot = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_;
                        }
                    }
                }

                public void PropertyChanged_RemoveCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    MainUI.MainUI_obj176_Bindings bindingObject = TryGetBindingObject();
                    if (bindingObject != null)
                    {
                        string propName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.AsyncCommand<global::BellaLin.BCS.UI.Viewmodels.ObservableSeat> typedSender = sender as global::BellaLin.Framework.WinUI.Commands.AsyncCommand<global::BellaLin.BCS.UI.Viewmodels.ObservableSeat>;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (typedSender != null)
                            {
                                bindingObject.Update_RemoveCommand_CurrentCommandDescription(typedSender.CurrentCommandDescription, DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propName)
                            {
                                case "CurrentCommandDescription":
                                    if (typedSender != null)
                                    {
                                        bindingObject.Update_RemoveCommand_CurrentCommandDescription(typedSender.CurrentCommandDescription, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                        bindingObject.CompleteUpdate(DATA_CHANGED);
                    }
                }

                public void UpdateChildListeners_RemoveCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand<global::BellaLin.BCS.UI.Viewmodels.ObservableSeat> obj)
                {
                    if (obj != cache_RemoveCommand)
                    {
                        if (cache_RemoveCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_RemoveCommand).PropertyChanged -= PropertyChanged_RemoveCommand;
                            cache_RemoveCommand = null;
                        }
                        if (obj != null)
                        {
                            cache_RemoveCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_RemoveCommand;
                        }
                    }
                }

                public void DependencyPropertyChanged_btnRemovePlayer_AwaitsConfirmation(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop)
                {
                    MainUI.MainUI_obj176_Bindings bindingObject = TryGetBindingObject();
                    if (bindingObject != null)
                    {
                        global::BellaLin.Framework.WinUI.Controls.ConfirmButton sourceObject = sender as global::BellaLin.Framework.WinUI.Controls.ConfirmButton;
                        if (sourceObject != null)
                        {
                            bindingObject.Update_btnRemovePlayer_AwaitsConfirmation(sourceObject.AwaitsConfirmation, DATA_CHANGED);
                        }
                        bindingObject.CompleteUpdate(DATA_CHANGED);
                    }
                }

                public void UpdateChildListeners_btnRemovePlayer(global::BellaLin.Framework.WinUI.Controls.ConfirmButton obj)
                {
                    if (obj != cache_btnRemovePlayer)
                    {
                        if (cache_btnRemovePlayer != null)
                        {
                            cache_btnRemovePlayer.UnregisterPropertyChangedCallback(global::BellaLin.Framework.WinUI.Controls.ConfirmButton.AwaitsConfirmationProperty, tokenDPC_btnRemovePlayer_AwaitsConfirmation);
                            cache_btnRemovePlayer = null;
                        }
                        if (obj != null)
                        {
                            cache_btnRemovePlayer = obj;
                            tokenDPC_btnRemovePlayer_AwaitsConfirmation = obj.RegisterPropertyChangedCallback(global::BellaLin.Framework.WinUI.Controls.ConfirmButton.AwaitsConfirmationProperty, DependencyPropertyChanged_btnRemovePlayer_AwaitsConfirmation);
                        }
                    }
                }

            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private class MainUI_obj193_Bindings : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, MainUI.IMainUI_Bindings
        {
            private global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel dataRoot;
            private bool initialized = false;
            const int NOT_PHASED = (1 << 31);
            const int DATA_CHANGED = (1 << 30);
            private bool removedDataContextHandler = false;
            private global::System.WeakReference obj193;
            private MainUI.MainUI_obj193_Bindings.MainUI_obj193_BindingsTracking bindingsTracking;

            public MainUI_obj193_Bindings()
            {
                this.bindingsTracking = new BellaLin.BCS.UI.Controls.MainUI.MainUI_obj193_Bindings.MainUI_obj193_BindingsTracking(this);
            }
            public void Connect(int connectionId, object target)
            {
                if (connectionId == 193)
                {
                    this.obj193 = new global::System.WeakReference(((global::BellaLin.BCS.UI.Controls.RoundTimerControl)target));
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }
            public void DataContextChangedHandler(Microsoft.UI.Xaml.FrameworkElement sender, Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    Update();
                }
            }

            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
                return nextPhase;
            }
            public void ResetTemplate()
            {
                Recycle();
            }
            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                switch(phase)
                {
                    case 0:
                        nextPhase = -1;
                        SetDataRoot(item);
                        if (!this.removedDataContextHandler)
                        {
                            this.removedDataContextHandler = true;
                            global::BellaLin.BCS.UI.Controls.RoundTimerControl element193 = obj193.Target as global::BellaLin.BCS.UI.Controls.RoundTimerControl;
                            if (element193 != null)
                            {
                                element193.DataContextChanged -= DataContextChangedHandler;
                            }
                        }
                        this.initialized = true;
                        break;
                }
                Update_(item as global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel, 1 << phase);

            }

            public void Recycle()
            {
                this.bindingsTracking.ReleaseAllListeners();
            }

            public void Initialize()
            {
                if (!this.initialized)
                {
                    Update();
                }
            }
            public void Update()
            {
                Update_(this.dataRoot, NOT_PHASED);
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

            public bool SetDataRoot(object newDataRoot)
            {
                this.bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = (global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel)newDataRoot;
                    return true;
                }
                return false;
            }

            private void Update_(global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_(obj);
                if (((phase & ((1 << 31) | (1 << 30) | 1))) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.RoundTimerControl obj193Element = obj193.Target as global::BellaLin.BCS.UI.Controls.RoundTimerControl;
                    if (obj193Element != null)
                    {
                        MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_RoundTimerControl_Viewmodel(obj193.Target as global::BellaLin.BCS.UI.Controls.RoundTimerControl, obj, null);
                    }
                }
            }
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private class MainUI_obj193_BindingsTracking
            {
                private global::System.WeakReference<MainUI.MainUI_obj193_Bindings> weakRefToBindingObj;

                public MainUI_obj193_BindingsTracking(MainUI.MainUI_obj193_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<MainUI.MainUI_obj193_Bindings>(obj);
                }

                public MainUI.MainUI_obj193_Bindings TryGetBindingObject()
                {
                    MainUI.MainUI_obj193_Bindings bindingObject = null;
                    if (weakRefToBindingObj != null)
                    {
                        weakRefToBindingObj.TryGetTarget(out bindingObject);
                        if (bindingObject == null)
                        {
                            weakRefToBindingObj = null;
                            ReleaseAllListeners();
                        }
                    }
                    return bindingObject;
                }

                public void ReleaseAllListeners()
                {
                    UpdateChildListeners_(null);
                }

                public void PropertyChanged_(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    MainUI.MainUI_obj193_Bindings bindingObject = TryGetBindingObject();
                    if (bindingObject != null)
                    {
                        string propName = e.PropertyName;
                        global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel typedSender = sender as global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel;
                        if (string.IsNullOrEmpty(propName))
                        {
                        }
                        else
                        {
                            switch (propName)
                            {
                            }
                        }
                    }
                }

                public void UpdateChildListeners_(global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel obj)
                {
                    MainUI.MainUI_obj193_Bindings bindingObject = TryGetBindingObject();
                    if (bindingObject != null)
                    {
                        if (bindingObject.dataRoot != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)bindingObject.dataRoot).PropertyChanged -= PropertyChanged_;
                        }
                        if (obj != null)
                        {
                            bindingObject.dataRoot = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_;
                        }
                    }
                }

            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private class MainUI_obj200_Bindings : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, MainUI.IMainUI_Bindings
        {
            private global::BellaLin.Bridgemate3.Infrastructure.Models.TDCallModel dataRoot;
            private bool initialized = false;
            const int NOT_PHASED = (1 << 31);
            const int DATA_CHANGED = (1 << 30);
            private bool removedDataContextHandler = false;
            private global::System.WeakReference obj200;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj201;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj202;

            private MainUI.MainUI_obj200_Bindings.MainUI_obj200_BindingsTracking bindingsTracking;

            public MainUI_obj200_Bindings()
            {
                this.bindingsTracking = new BellaLin.BCS.UI.Controls.MainUI.MainUI_obj200_Bindings.MainUI_obj200_BindingsTracking(this);
            }
            public void Connect(int connectionId, object target)
            {
                switch (connectionId)
                {
                    case 200:
                        this.obj200 = new global::System.WeakReference(((global::Microsoft.UI.Xaml.Controls.Grid)target));
                        break;
                    case 201:
                        this.obj201 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                        break;
                    case 202:
                        this.obj202 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                        break;
                    default:
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }
            public void DataContextChangedHandler(Microsoft.UI.Xaml.FrameworkElement sender, Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    Update();
                }
            }

            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
                return nextPhase;
            }
            public void ResetTemplate()
            {
                Recycle();
            }
            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                switch(phase)
                {
                    case 0:
                        nextPhase = -1;
                        SetDataRoot(item);
                        if (!this.removedDataContextHandler)
                        {
                            this.removedDataContextHandler = true;
                            global::Microsoft.UI.Xaml.Controls.Grid element200 = obj200.Target as global::Microsoft.UI.Xaml.Controls.Grid;
                            if (element200 != null)
                            {
                                element200.DataContextChanged -= DataContextChangedHandler;
                            }
                        }
                        this.initialized = true;
                        break;
                }
                Update_(item as global::BellaLin.Bridgemate3.Infrastructure.Models.TDCallModel, 1 << phase);

            }

            public void Recycle()
            {
                this.bindingsTracking.ReleaseAllListeners();
            }

            public void Initialize()
            {
                if (!this.initialized)
                {
                    Update();
                }
            }
            public void Update()
            {
                Update_(this.dataRoot, NOT_PHASED);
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

            public bool SetDataRoot(object newDataRoot)
            {
                this.bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = (global::BellaLin.Bridgemate3.Infrastructure.Models.TDCallModel)newDataRoot;
                    return true;
                }
                return false;
            }

            private void Update_(global::BellaLin.Bridgemate3.Infrastructure.Models.TDCallModel obj, int phase)
            {
                if (obj != null)
                {
                    if (((phase & ((1 << 31) | (1 << 30) | 1))) != 0)
                    {
                        Update_TableLabel(obj.TableLabel, phase);
                        Update_Time(obj.Time, phase);
                    }
                }
            }

            private void Update_TableLabel(string obj, int phase)
            {
                if ((phase & ((1 << 31) | (1 << 30) | 1)) != 0)
                {
                    MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj201, obj, null);
                }
            }
            private void Update_Time(string obj, int phase)
            {
                if ((phase & ((1 << 31) | (1 << 30) | 1)) != 0)
                {
                    MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj202, obj, null);
                }
            }
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private class MainUI_obj200_BindingsTracking
            {
                private global::System.WeakReference<MainUI.MainUI_obj200_Bindings> weakRefToBindingObj;

                public MainUI_obj200_BindingsTracking(MainUI.MainUI_obj200_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<MainUI.MainUI_obj200_Bindings>(obj);
                }

                public MainUI.MainUI_obj200_Bindings TryGetBindingObject()
                {
                    MainUI.MainUI_obj200_Bindings bindingObject = null;
                    if (weakRefToBindingObj != null)
                    {
                        weakRefToBindingObj.TryGetTarget(out bindingObject);
                        if (bindingObject == null)
                        {
                            weakRefToBindingObj = null;
                            ReleaseAllListeners();
                        }
                    }
                    return bindingObject;
                }

                public void ReleaseAllListeners()
                {
                }

            }
        }
    }
}

#pragma warning restore 1591
