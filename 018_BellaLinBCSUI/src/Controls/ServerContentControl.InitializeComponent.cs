// Stands in for the WinUI XAML compiler's output for ServerContentControl that is not in the repo (see XamlComponent.cs);
// the generated code that is in the repo (Connect, the binding classes) does the rest.
namespace BellaLin.BCS.UI.Controls;

public sealed partial class ServerContentControl
{
    private global::Microsoft.UI.Xaml.Controls.ListView scoringGroupList;
    private global::Microsoft.UI.Xaml.Controls.ContentControl boardResultHost;
    private global::Microsoft.UI.Xaml.Controls.GridView boardSelector;
    private global::Microsoft.UI.Xaml.Controls.ListView sectionList;
    private global::Microsoft.UI.Xaml.Controls.ListView pairList;
    private global::Microsoft.UI.Xaml.Controls.Button printPairButton;
    private global::BellaLin.BCS.UI.Controls.PairResultsOverviewControl pairResultsOverview;
    private global::Microsoft.UI.Xaml.Controls.ListView tableSectionList;
    private global::Microsoft.UI.Xaml.Controls.ItemsControl tableRoundList;
    private global::Microsoft.UI.Xaml.Controls.CheckBox selectAllTables;
    private global::Microsoft.UI.Xaml.Controls.ListView tableList;
    private bool _contentLoaded;

    private interface IServerContentControl_Bindings
    {
        void Initialize();
        void Update();
        void StopTracking();
        void DisconnectUnloadedObject(int connectionId);
    }

    private partial class ServerContentControl_obj3_Bindings
    {
        private partial class ServerContentControl_obj3_BindingsTracking
        {
            // The one listener method of this tracking class that no file of the repo holds, as its siblings are.
            public void UpdateChildListeners_DeleteTablesCommand(BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
            {
                if (obj != cache_DeleteTablesCommand)
                {
                    if (cache_DeleteTablesCommand != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)cache_DeleteTablesCommand).PropertyChanged -= this.PropertyChanged_DeleteTablesCommand;
                        cache_DeleteTablesCommand = null;
                    }
                    if (obj != null)
                    {
                        cache_DeleteTablesCommand = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_DeleteTablesCommand;
                    }
                }
            }
        }
    }
}
