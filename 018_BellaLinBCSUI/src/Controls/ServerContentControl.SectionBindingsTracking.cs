using BellaLin.BCS.UI.Viewmodels;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class ServerContentControl
{
    private partial class ServerContentControl_obj3_Bindings :
        global::Microsoft.UI.Xaml.IDataTemplateExtension,
        global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
        global::Microsoft.UI.Xaml.Markup.IComponentConnector,
        IServerContentControl_Bindings
    {
        // ----------------------------------------------------------------------------
        // Type-tracking class used to manage update listeners for each updateBinding() function
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [System.Diagnostics.DebuggerNonUserCode]
        private partial class ServerContentControl_obj3_BindingsTracking
        {
            private System.WeakReference<ServerContentControl_obj3_Bindings> weakRefToBindingObj;

            // Cached membership information for member BellaLin.BCS.UI.Viewmodels.ObservableSection
            private BellaLin.Framework.WinUI.Commands.AsyncCommand cache_ProcessResultsCommand;
            private BellaLin.Framework.WinUI.Commands.AsyncCommand cache_LogOffTablesCommand;
            private BellaLin.Framework.WinUI.Commands.AsyncCommand cache_CloseCurrentRoundCommand;
            private BellaLin.Framework.WinUI.Commands.AsyncCommand cache_ResetProcessedBoardsCommand;
            private BellaLin.Framework.WinUI.Commands.AsyncCommand cache_ResetBridgematesCommand;
            private BellaLin.Framework.WinUI.Commands.AsyncCommand cache_ResetSettingsOnBridgematesCommand;
            private BellaLin.Framework.WinUI.Commands.AsyncCommand cache_DeleteTablesCommand;

            public ServerContentControl_obj3_BindingsTracking(ServerContentControl_obj3_Bindings obj)
            {
                weakRefToBindingObj = new System.WeakReference<ServerContentControl_obj3_Bindings>(obj);
            }
            public ServerContentControl_obj3_Bindings TryGetBindingObject()
            {
                ServerContentControl_obj3_Bindings bindingObj = null;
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
                UpdateChildListeners_ProcessResultsCommand(null);
                UpdateChildListeners_LogOffTablesCommand(null);
                UpdateChildListeners_CloseCurrentRoundCommand(null);
                UpdateChildListeners_ResetProcessedBoardsCommand(null);
                UpdateChildListeners_ResetBridgematesCommand(null);
                UpdateChildListeners_ResetSettingsOnBridgematesCommand(null);
                UpdateChildListeners_DeleteTablesCommand(null);
            }

            // IPropertyChangeListener
            public void PropertyChanged_(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    string propName = e.PropertyName;
                    BellaLin.BCS.UI.Viewmodels.ObservableSection obj = (sender as BellaLin.BCS.UI.Viewmodels.ObservableSection);
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (obj != null)
                        {
                            bindingObj.Update_IsOverviewSelected(obj.IsOverviewSelected, DATA_CHANGED);
                            bindingObj.Update_ProcessResultsCommand(obj.ProcessResultsCommand, DATA_CHANGED);
                            bindingObj.Update_SupportsDownloadOfData(obj.SupportsDownloadOfData, DATA_CHANGED);
                            bindingObj.Update_LogOffTablesCommand(obj.LogOffTablesCommand, DATA_CHANGED);
                            bindingObj.Update_SupportsLoggingOffOfTables(obj.SupportsLoggingOffOfTables, DATA_CHANGED);
                            bindingObj.Update_CloseCurrentRoundCommand(obj.CloseCurrentRoundCommand, DATA_CHANGED);
                            bindingObj.Update_SupportsClosingCurrentRound(obj.SupportsClosingCurrentRound, DATA_CHANGED);
                            bindingObj.Update_ResetProcessedBoardsCommand(obj.ResetProcessedBoardsCommand, DATA_CHANGED);
                            bindingObj.Update_SupportsResetOfProcessedBoards(obj.SupportsResetOfProcessedBoards, DATA_CHANGED);
                            bindingObj.Update_ResetBridgematesCommand(obj.ResetBridgematesCommand, DATA_CHANGED);
                            bindingObj.Update_SupportsResets(obj.SupportsResets, DATA_CHANGED);
                            bindingObj.Update_ResetSettingsOnBridgematesCommand(obj.ResetSettingsOnBridgematesCommand, DATA_CHANGED);
                            bindingObj.Update_DeleteTablesCommand(obj.DeleteTablesCommand, DATA_CHANGED);
                            bindingObj.Update_SupportsDeletionOfTables(obj.SupportsDeletionOfTables, DATA_CHANGED);
                            bindingObj.Update_CurrentRoundNumber(obj.CurrentRoundNumber, DATA_CHANGED);
                        }
                    }
                    else
                    {
                        switch (propName)
                        {
                            case "IsOverviewSelected":
                                if (obj != null)
                                {
                                    bindingObj.Update_IsOverviewSelected(obj.IsOverviewSelected, DATA_CHANGED);
                                }
                                break;
                            case "ProcessResultsCommand":
                                if (obj != null)
                                {
                                    bindingObj.Update_ProcessResultsCommand(obj.ProcessResultsCommand, DATA_CHANGED);
                                }
                                break;
                            case "SupportsDownloadOfData":
                                if (obj != null)
                                {
                                    bindingObj.Update_SupportsDownloadOfData(obj.SupportsDownloadOfData, DATA_CHANGED);
                                }
                                break;
                            case "LogOffTablesCommand":
                                if (obj != null)
                                {
                                    bindingObj.Update_LogOffTablesCommand(obj.LogOffTablesCommand, DATA_CHANGED);
                                }
                                break;
                            case "SupportsLoggingOffOfTables":
                                if (obj != null)
                                {
                                    bindingObj.Update_SupportsLoggingOffOfTables(obj.SupportsLoggingOffOfTables, DATA_CHANGED);
                                }
                                break;
                            case "CloseCurrentRoundCommand":
                                if (obj != null)
                                {
                                    bindingObj.Update_CloseCurrentRoundCommand(obj.CloseCurrentRoundCommand, DATA_CHANGED);
                                }
                                break;
                            case "SupportsClosingCurrentRound":
                                if (obj != null)
                                {
                                    bindingObj.Update_SupportsClosingCurrentRound(obj.SupportsClosingCurrentRound, DATA_CHANGED);
                                }
                                break;
                            case "ResetProcessedBoardsCommand":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetProcessedBoardsCommand(obj.ResetProcessedBoardsCommand, DATA_CHANGED);
                                }
                                break;
                            case "SupportsResetOfProcessedBoards":
                                if (obj != null)
                                {
                                    bindingObj.Update_SupportsResetOfProcessedBoards(obj.SupportsResetOfProcessedBoards, DATA_CHANGED);
                                }
                                break;
                            case "ResetBridgematesCommand":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetBridgematesCommand(obj.ResetBridgematesCommand, DATA_CHANGED);
                                }
                                break;
                            case "SupportsResets":
                                if (obj != null)
                                {
                                    bindingObj.Update_SupportsResets(obj.SupportsResets, DATA_CHANGED);
                                }
                                break;
                            case "ResetSettingsOnBridgematesCommand":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetSettingsOnBridgematesCommand(obj.ResetSettingsOnBridgematesCommand, DATA_CHANGED);
                                }
                                break;
                            case "DeleteTablesCommand":
                                if (obj != null)
                                {
                                    bindingObj.Update_DeleteTablesCommand(obj.DeleteTablesCommand, DATA_CHANGED);
                                }
                                break;
                            case "SupportsDeletionOfTables":
                                if (obj != null)
                                {
                                    bindingObj.Update_SupportsDeletionOfTables(obj.SupportsDeletionOfTables, DATA_CHANGED);
                                }
                                break;
                            case "CurrentRoundNumber":
                                if (obj != null)
                                {
                                    bindingObj.Update_CurrentRoundNumber(obj.CurrentRoundNumber, DATA_CHANGED);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            public void UpdateChildListeners_(BellaLin.BCS.UI.Viewmodels.ObservableSection obj)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    if (bindingObj.dataRoot != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)bindingObj.dataRoot).PropertyChanged -= this.PropertyChanged_;
                    }
                    if (obj != null)
                    {
                        bindingObj.dataRoot = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_;
                    }
                }
            }
            // IPropertyChangeListener
            public void PropertyChanged_ProcessResultsCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    string propName = e.PropertyName;
                    BellaLin.Framework.WinUI.Commands.AsyncCommand obj = (sender as BellaLin.Framework.WinUI.Commands.AsyncCommand);
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (obj != null)
                        {
                            bindingObj.Update_ProcessResultsCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                            bindingObj.Update_ProcessResultsCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                            bindingObj.Update_ProcessResultsCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                        }
                    }
                    else
                    {
                        switch (propName)
                        {
                            case "AwaitsConfirmation":
                                if (obj != null)
                                {
                                    bindingObj.Update_ProcessResultsCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                                }
                                break;
                            case "HasBeenExecuted":
                                if (obj != null)
                                {
                                    bindingObj.Update_ProcessResultsCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                                }
                                break;
                            case "CurrentCommandDescription":
                                if (obj != null)
                                {
                                    bindingObj.Update_ProcessResultsCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            public void UpdateChildListeners_ProcessResultsCommand(BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
            {
                if (obj != cache_ProcessResultsCommand)
                {
                    if (cache_ProcessResultsCommand != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)cache_ProcessResultsCommand).PropertyChanged -= this.PropertyChanged_ProcessResultsCommand;
                        cache_ProcessResultsCommand = null;
                    }
                    if (obj != null)
                    {
                        cache_ProcessResultsCommand = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_ProcessResultsCommand;
                    }
                }
            }
            // IPropertyChangeListener
            public void PropertyChanged_LogOffTablesCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    string propName = e.PropertyName;
                    BellaLin.Framework.WinUI.Commands.AsyncCommand obj = (sender as BellaLin.Framework.WinUI.Commands.AsyncCommand);
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (obj != null)
                        {
                            bindingObj.Update_LogOffTablesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                            bindingObj.Update_LogOffTablesCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                            bindingObj.Update_LogOffTablesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                        }
                    }
                    else
                    {
                        switch (propName)
                        {
                            case "AwaitsConfirmation":
                                if (obj != null)
                                {
                                    bindingObj.Update_LogOffTablesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                                }
                                break;
                            case "HasBeenExecuted":
                                if (obj != null)
                                {
                                    bindingObj.Update_LogOffTablesCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                                }
                                break;
                            case "CurrentCommandDescription":
                                if (obj != null)
                                {
                                    bindingObj.Update_LogOffTablesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            public void UpdateChildListeners_LogOffTablesCommand(BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
            {
                if (obj != cache_LogOffTablesCommand)
                {
                    if (cache_LogOffTablesCommand != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)cache_LogOffTablesCommand).PropertyChanged -= this.PropertyChanged_LogOffTablesCommand;
                        cache_LogOffTablesCommand = null;
                    }
                    if (obj != null)
                    {
                        cache_LogOffTablesCommand = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_LogOffTablesCommand;
                    }
                }
            }
            // IPropertyChangeListener
            public void PropertyChanged_CloseCurrentRoundCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    string propName = e.PropertyName;
                    BellaLin.Framework.WinUI.Commands.AsyncCommand obj = (sender as BellaLin.Framework.WinUI.Commands.AsyncCommand);
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (obj != null)
                        {
                            bindingObj.Update_CloseCurrentRoundCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                            bindingObj.Update_CloseCurrentRoundCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                            bindingObj.Update_CloseCurrentRoundCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                        }
                    }
                    else
                    {
                        switch (propName)
                        {
                            case "AwaitsConfirmation":
                                if (obj != null)
                                {
                                    bindingObj.Update_CloseCurrentRoundCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                                }
                                break;
                            case "HasBeenExecuted":
                                if (obj != null)
                                {
                                    bindingObj.Update_CloseCurrentRoundCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                                }
                                break;
                            case "CurrentCommandDescription":
                                if (obj != null)
                                {
                                    bindingObj.Update_CloseCurrentRoundCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            public void UpdateChildListeners_CloseCurrentRoundCommand(BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
            {
                if (obj != cache_CloseCurrentRoundCommand)
                {
                    if (cache_CloseCurrentRoundCommand != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)cache_CloseCurrentRoundCommand).PropertyChanged -= this.PropertyChanged_CloseCurrentRoundCommand;
                        cache_CloseCurrentRoundCommand = null;
                    }
                    if (obj != null)
                    {
                        cache_CloseCurrentRoundCommand = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_CloseCurrentRoundCommand;
                    }
                }
            }
            // IPropertyChangeListener
            public void PropertyChanged_ResetProcessedBoardsCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    string propName = e.PropertyName;
                    BellaLin.Framework.WinUI.Commands.AsyncCommand obj = (sender as BellaLin.Framework.WinUI.Commands.AsyncCommand);
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (obj != null)
                        {
                            bindingObj.Update_ResetProcessedBoardsCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                            bindingObj.Update_ResetProcessedBoardsCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                            bindingObj.Update_ResetProcessedBoardsCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                        }
                    }
                    else
                    {
                        switch (propName)
                        {
                            case "AwaitsConfirmation":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetProcessedBoardsCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                                }
                                break;
                            case "HasBeenExecuted":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetProcessedBoardsCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                                }
                                break;
                            case "CurrentCommandDescription":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetProcessedBoardsCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            public void UpdateChildListeners_ResetProcessedBoardsCommand(BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
            {
                if (obj != cache_ResetProcessedBoardsCommand)
                {
                    if (cache_ResetProcessedBoardsCommand != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)cache_ResetProcessedBoardsCommand).PropertyChanged -= this.PropertyChanged_ResetProcessedBoardsCommand;
                        cache_ResetProcessedBoardsCommand = null;
                    }
                    if (obj != null)
                    {
                        cache_ResetProcessedBoardsCommand = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_ResetProcessedBoardsCommand;
                    }
                }
            }
            // IPropertyChangeListener
            public void PropertyChanged_ResetBridgematesCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    string propName = e.PropertyName;
                    BellaLin.Framework.WinUI.Commands.AsyncCommand obj = (sender as BellaLin.Framework.WinUI.Commands.AsyncCommand);
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (obj != null)
                        {
                            bindingObj.Update_ResetBridgematesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                            bindingObj.Update_ResetBridgematesCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                            bindingObj.Update_ResetBridgematesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                        }
                    }
                    else
                    {
                        switch (propName)
                        {
                            case "AwaitsConfirmation":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetBridgematesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                                }
                                break;
                            case "HasBeenExecuted":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetBridgematesCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                                }
                                break;
                            case "CurrentCommandDescription":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetBridgematesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            public void UpdateChildListeners_ResetBridgematesCommand(BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
            {
                if (obj != cache_ResetBridgematesCommand)
                {
                    if (cache_ResetBridgematesCommand != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)cache_ResetBridgematesCommand).PropertyChanged -= this.PropertyChanged_ResetBridgematesCommand;
                        cache_ResetBridgematesCommand = null;
                    }
                    if (obj != null)
                    {
                        cache_ResetBridgematesCommand = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_ResetBridgematesCommand;
                    }
                }
            }
            // IPropertyChangeListener
            public void PropertyChanged_ResetSettingsOnBridgematesCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    string propName = e.PropertyName;
                    BellaLin.Framework.WinUI.Commands.AsyncCommand obj = (sender as BellaLin.Framework.WinUI.Commands.AsyncCommand);
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (obj != null)
                        {
                            bindingObj.Update_ResetSettingsOnBridgematesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                            bindingObj.Update_ResetSettingsOnBridgematesCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                            bindingObj.Update_ResetSettingsOnBridgematesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                        }
                    }
                    else
                    {
                        switch (propName)
                        {
                            case "AwaitsConfirmation":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetSettingsOnBridgematesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                                }
                                break;
                            case "HasBeenExecuted":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetSettingsOnBridgematesCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                                }
                                break;
                            case "CurrentCommandDescription":
                                if (obj != null)
                                {
                                    bindingObj.Update_ResetSettingsOnBridgematesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            public void UpdateChildListeners_ResetSettingsOnBridgematesCommand(BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
            {
                if (obj != cache_ResetSettingsOnBridgematesCommand)
                {
                    if (cache_ResetSettingsOnBridgematesCommand != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)cache_ResetSettingsOnBridgematesCommand).PropertyChanged -= this.PropertyChanged_ResetSettingsOnBridgematesCommand;
                        cache_ResetSettingsOnBridgematesCommand = null;
                    }
                    if (obj != null)
                    {
                        cache_ResetSettingsOnBridgematesCommand = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_ResetSettingsOnBridgematesCommand;
                    }
                }
            }
            // IPropertyChangeListener
            public void PropertyChanged_DeleteTablesCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                ServerContentControl_obj3_Bindings bindingObj = TryGetBindingObject();
                if (bindingObj != null)
                {
                    string propName = e.PropertyName;
                    BellaLin.Framework.WinUI.Commands.AsyncCommand obj = (sender as BellaLin.Framework.WinUI.Commands.AsyncCommand);
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (obj != null)
                        {
                            bindingObj.Update_DeleteTablesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                            bindingObj.Update_DeleteTablesCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                            bindingObj.Update_DeleteTablesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                        }
                    }
                    else
                    {
                        switch (propName)
                        {
                            case "AwaitsConfirmation":
                                if (obj != null)
                                {
                                    bindingObj.Update_DeleteTablesCommand_AwaitsConfirmation(obj.AwaitsConfirmation, DATA_CHANGED);
                                }
                                break;
                            case "HasBeenExecuted":
                                if (obj != null)
                                {
                                    bindingObj.Update_DeleteTablesCommand_HasBeenExecuted(obj.HasBeenExecuted, DATA_CHANGED);
                                }
                                break;
                            case "CurrentCommandDescription":
                                if (obj != null)
                                {
                                    bindingObj.Update_DeleteTablesCommand_CurrentCommandDescription(obj.CurrentCommandDescription, DATA_CHANGED);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}
