#pragma warning disable 1591

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// ServerContentControl
    /// </summary>
    public sealed partial class ServerContentControl : global::Microsoft.UI.Xaml.Controls.UserControl, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private static partial class XamlBindingSetters
        {
            public static void Set_Microsoft_UI_Xaml_Controls_TextBlock_FontWeight(global::Microsoft.UI.Xaml.Controls.TextBlock obj, global::Windows.UI.Text.FontWeight value)
            {
                obj.FontWeight = value;
            }
            public static void Set_BellaLin_BCS_UI_Controls_StatusDot_Status(global::BellaLin.BCS.UI.Controls.StatusDot obj, global::BellaLin.BCS.UI.Controls.LED.LEDStatus value)
            {
                obj.Status = value;
            }
            public static void Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(global::Microsoft.UI.Xaml.Controls.ContentControl obj, object value, string targetNullValue)
            {
                if (value == null && targetNullValue != null)
                {
    
                    value = global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
                }
                obj.Content = value;
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private partial class ServerContentControl_obj3_Bindings : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, IServerContentControl_Bindings
        {
            private global::BellaLin.BCS.UI.Viewmodels.ObservableSection dataRoot;
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (int)(1U << 30);
            private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
            private bool removedDataContextHandler = false;

            private global::System.WeakReference obj3;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj4;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj5;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj6;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj7;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj8;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj9;
            private global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj10;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj11;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj12;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj13;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj14;
            private global::Microsoft.UI.Xaml.Documents.Run obj15;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj16;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj17;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj18;

            private ServerContentControl_obj3_BindingsTracking bindingsTracking;

            public ServerContentControl_obj3_Bindings()
            {
                this.bindingsTracking = new ServerContentControl_obj3_BindingsTracking(this);
            }

            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 3:
                        {
                            this.obj3 = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target));
                        }
                        break;
                    case 4:
                        {
                            this.obj4 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>(target);
                        }
                        break;
                    case 5:
                        {
                            this.obj5 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>(target);
                        }
                        break;
                    case 6:
                        {
                            this.obj6 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>(target);
                        }
                        break;
                    case 7:
                        {
                            this.obj7 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>(target);
                        }
                        break;
                    case 8:
                        {
                            this.obj8 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>(target);
                        }
                        break;
                    case 9:
                        {
                            this.obj9 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>(target);
                        }
                        break;
                    case 10:
                        {
                            this.obj10 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.AnimatedButton>(target);
                        }
                        break;
                    case 11:
                        {
                            this.obj11 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        }
                        break;
                    case 12:
                        {
                            this.obj12 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        }
                        break;
                    case 13:
                        {
                            this.obj13 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        }
                        break;
                    case 14:
                        {
                            this.obj14 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        }
                        break;
                    case 15:
                        {
                            this.obj15 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Documents.Run>(target);
                        }
                        break;
                    case 16:
                        {
                            this.obj16 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        }
                        break;
                    case 17:
                        {
                            this.obj17 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        }
                        break;
                    case 18:
                        {
                            this.obj18 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        }
                        break;
                    default:
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            /// DataContextChangedHandler. Handle data content changes for x:Bind elements with no bindings and a root element with x:DataType declaration.
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    this.Update();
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
                if (phase == 0)
                {
                    nextPhase = -1;
                    SetDataRoot(item);

                    if (!removedDataContextHandler)
                    {
                        removedDataContextHandler = true;
                        var element = obj3.Target as global::Microsoft.UI.Xaml.Controls.StackPanel;
                        // If element hasn't been GC'd yet,
                        // unsubscribe DataContextChanged if the current
                        // subscription comes from this template part
                        if (element != null)
                        {
                            element.DataContextChanged -= DataContextChangedHandler;
                        }
                    }
                    initialized = true;
                }

                Update_(global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Viewmodels.ObservableSection>(item), 1 << phase);
            }

            public void Recycle()
            {
                this.bindingsTracking.ReleaseAllListeners();
            }

            // IServerContentControl_Bindings

            public void Initialize()
            {
                if (!this.initialized)
                {
                    Update();
                }
            }
            
            public void Update()
            {
                this.Update_(this.dataRoot, NOT_PHASED);
                initialized = true;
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
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Viewmodels.ObservableSection>(newDataRoot);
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
                if(this.localResources == null)
                {
                    converterLookupRoot.TryGetTarget(out var root);
                    this.localResources = root.Resources;
                    converterLookupRoot = null;
                }
                return  (global::Microsoft.UI.Xaml.Data.IValueConverter)(localResources.ContainsKey(key) ? localResources[key] : global::Microsoft.UI.Xaml.Application.Current.Resources[key]);
            }

            private void Update_(global::BellaLin.BCS.UI.Viewmodels.ObservableSection obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_(obj);
                
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_IsOverviewSelected(obj.IsOverviewSelected, phase);
                        Update_ProcessResultsCommand(obj.ProcessResultsCommand, phase);
                        Update_SupportsDownloadOfData(obj.SupportsDownloadOfData, phase);
                        Update_LogOffTablesCommand(obj.LogOffTablesCommand, phase);
                        Update_SupportsLoggingOffOfTables(obj.SupportsLoggingOffOfTables, phase);
                        Update_CloseCurrentRoundCommand(obj.CloseCurrentRoundCommand, phase);
                        Update_SupportsClosingCurrentRound(obj.SupportsClosingCurrentRound, phase);
                        Update_ResetProcessedBoardsCommand(obj.ResetProcessedBoardsCommand, phase);
                        Update_SupportsResetOfProcessedBoards(obj.SupportsResetOfProcessedBoards, phase);
                        Update_ResetBridgematesCommand(obj.ResetBridgematesCommand, phase);
                        Update_SupportsResets(obj.SupportsResets, phase);
                        Update_ResetSettingsOnBridgematesCommand(obj.ResetSettingsOnBridgematesCommand, phase);
                        Update_DeleteTablesCommand(obj.DeleteTablesCommand, phase);
                        Update_SupportsDeletionOfTables(obj.SupportsDeletionOfTables, phase);
                        Update_CurrentRoundNumber(obj.CurrentRoundNumber, phase);
                    }
                }
            }
            private void Update_IsOverviewSelected(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    if(obj3.Target as global::Microsoft.UI.Xaml.Controls.StackPanel != null)
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility((global::Microsoft.UI.Xaml.Controls.StackPanel) obj3.Target as global::Microsoft.UI.Xaml.Controls.StackPanel, (global::Microsoft.UI.Xaml.Visibility) ( (global::Microsoft.UI.Xaml.Visibility) LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null,null)));
                }
            }
            private void Update_ProcessResultsCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ProcessResultsCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_ProcessResultsCommand_AwaitsConfirmation(obj.AwaitsConfirmation, phase);
                        Update_ProcessResultsCommand_HasBeenExecuted(obj.HasBeenExecuted, phase);
                        Update_ProcessResultsCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(this.obj4, obj, null);
                }
            }
            private void Update_ProcessResultsCommand_AwaitsConfirmation(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_AwaitsConfirmation(this.obj4, obj);
                }
            }
            private void Update_ProcessResultsCommand_HasBeenExecuted(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(this.obj4, obj);
                }
            }
            private void Update_ProcessResultsCommand_CurrentCommandDescription(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj4, obj, null);
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj18, obj, null);
                }
            }
            private void Update_SupportsDownloadOfData(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj4, (global::Microsoft.UI.Xaml.Visibility) ( (global::Microsoft.UI.Xaml.Visibility) LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null,null)));
                }
            }
            private void Update_LogOffTablesCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_LogOffTablesCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_LogOffTablesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, phase);
                        Update_LogOffTablesCommand_HasBeenExecuted(obj.HasBeenExecuted, phase);
                        Update_LogOffTablesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(this.obj5, obj, null);
                }
            }
            private void Update_LogOffTablesCommand_AwaitsConfirmation(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_AwaitsConfirmation(this.obj5, obj);
                }
            }
            private void Update_LogOffTablesCommand_HasBeenExecuted(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(this.obj5, obj);
                }
            }
            private void Update_LogOffTablesCommand_CurrentCommandDescription(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj5, obj, null);
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj17, obj, null);
                }
            }
            private void Update_SupportsLoggingOffOfTables(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj5, (global::Microsoft.UI.Xaml.Visibility) ( (global::Microsoft.UI.Xaml.Visibility) LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null,null)));
                }
            }
            private void Update_CloseCurrentRoundCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_CloseCurrentRoundCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_CloseCurrentRoundCommand_AwaitsConfirmation(obj.AwaitsConfirmation, phase);
                        Update_CloseCurrentRoundCommand_HasBeenExecuted(obj.HasBeenExecuted, phase);
                        Update_CloseCurrentRoundCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(this.obj6, obj, null);
                }
            }
            private void Update_CloseCurrentRoundCommand_AwaitsConfirmation(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_AwaitsConfirmation(this.obj6, obj);
                }
            }
            private void Update_CloseCurrentRoundCommand_HasBeenExecuted(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(this.obj6, obj);
                }
            }
            private void Update_CloseCurrentRoundCommand_CurrentCommandDescription(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj6, obj, null);
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj16, obj, null);
                }
            }
            private void Update_SupportsClosingCurrentRound(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj6, (global::Microsoft.UI.Xaml.Visibility) ( (global::Microsoft.UI.Xaml.Visibility) LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null,null)));
                }
            }
            private void Update_ResetProcessedBoardsCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ResetProcessedBoardsCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_ResetProcessedBoardsCommand_AwaitsConfirmation(obj.AwaitsConfirmation, phase);
                        Update_ResetProcessedBoardsCommand_HasBeenExecuted(obj.HasBeenExecuted, phase);
                        Update_ResetProcessedBoardsCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(this.obj7, obj, null);
                }
            }
            private void Update_ResetProcessedBoardsCommand_AwaitsConfirmation(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_AwaitsConfirmation(this.obj7, obj);
                }
            }
            private void Update_ResetProcessedBoardsCommand_HasBeenExecuted(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(this.obj7, obj);
                }
            }
            private void Update_ResetProcessedBoardsCommand_CurrentCommandDescription(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj7, obj, null);
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj14, obj, null);
                }
            }
            private void Update_SupportsResetOfProcessedBoards(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj7, (global::Microsoft.UI.Xaml.Visibility) ( (global::Microsoft.UI.Xaml.Visibility) LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null,null)));
                }
            }
            private void Update_ResetBridgematesCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ResetBridgematesCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_ResetBridgematesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, phase);
                        Update_ResetBridgematesCommand_HasBeenExecuted(obj.HasBeenExecuted, phase);
                        Update_ResetBridgematesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(this.obj8, obj, null);
                }
            }
            private void Update_ResetBridgematesCommand_AwaitsConfirmation(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_AwaitsConfirmation(this.obj8, obj);
                }
            }
            private void Update_ResetBridgematesCommand_HasBeenExecuted(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(this.obj8, obj);
                }
            }
            private void Update_ResetBridgematesCommand_CurrentCommandDescription(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj8, obj, null);
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj13, obj, null);
                }
            }
            private void Update_SupportsResets(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj8, (global::Microsoft.UI.Xaml.Visibility) ( (global::Microsoft.UI.Xaml.Visibility) LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null,null)));
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj9, (global::Microsoft.UI.Xaml.Visibility) ( (global::Microsoft.UI.Xaml.Visibility) LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null,null)));
                }
            }
            private void Update_ResetSettingsOnBridgematesCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ResetSettingsOnBridgematesCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_ResetSettingsOnBridgematesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, phase);
                        Update_ResetSettingsOnBridgematesCommand_HasBeenExecuted(obj.HasBeenExecuted, phase);
                        Update_ResetSettingsOnBridgematesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(this.obj9, obj, null);
                }
            }
            private void Update_ResetSettingsOnBridgematesCommand_AwaitsConfirmation(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_AwaitsConfirmation(this.obj9, obj);
                }
            }
            private void Update_ResetSettingsOnBridgematesCommand_HasBeenExecuted(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(this.obj9, obj);
                }
            }
            private void Update_ResetSettingsOnBridgematesCommand_CurrentCommandDescription(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj9, obj, null);
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj12, obj, null);
                }
            }
            private void Update_DeleteTablesCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_DeleteTablesCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                    {
                        Update_DeleteTablesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, phase);
                        Update_DeleteTablesCommand_HasBeenExecuted(obj.HasBeenExecuted, phase);
                        Update_DeleteTablesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(this.obj10, obj, null);
                }
            }
            private void Update_DeleteTablesCommand_AwaitsConfirmation(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_AwaitsConfirmation(this.obj10, obj);
                }
            }
            private void Update_DeleteTablesCommand_HasBeenExecuted(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(this.obj10, obj);
                }
            }
            private void Update_DeleteTablesCommand_CurrentCommandDescription(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj10, obj, null);
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj11, obj, null);
                }
            }
            private void Update_SupportsDeletionOfTables(global::System.Boolean obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj10, (global::Microsoft.UI.Xaml.Visibility) ( (global::Microsoft.UI.Xaml.Visibility) LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null,null)));
                }
            }
            private void Update_CurrentRoundNumber(global::System.Int32 obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    ServerContentControl.XamlBindingSetters.Set_Microsoft_UI_Xaml_Documents_Run_Text(this.obj15, obj.ToString(), null);
                }
            }
        }
    }
}

#pragma warning restore 1591
