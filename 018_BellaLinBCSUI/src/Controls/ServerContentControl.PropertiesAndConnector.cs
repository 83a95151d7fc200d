using BellaLin.Bridgemate;
using BellaLin.BCS.UI.Reporting;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using System;
using System.Collections.Specialized;
using System.Linq;
using Windows.UI;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class ServerContentControl : UserControl
    {
        public static readonly DependencyProperty ServerDescriptionProperty =
            DependencyProperty.Register(nameof(ServerDescription), typeof(string), typeof(ServerContentControl), new PropertyMetadata(""));

        public static readonly DependencyProperty ShowResultsPerTableProperty =
            DependencyProperty.Register(nameof(ShowResultsPerTable), typeof(bool), typeof(ServerContentControl), new PropertyMetadata(true));

        public static readonly DependencyProperty EventsProperty =
            DependencyProperty.Register(nameof(Events), typeof(RangeObservableCollection<ObservableSession>), typeof(ServerContentControl), new PropertyMetadata(new RangeObservableCollection<ObservableSession>(), OnEventsChanged));

        public static readonly DependencyProperty ShowResultsPerBoardProperty =
            DependencyProperty.Register(nameof(ShowResultsPerBoard), typeof(bool), typeof(ServerContentControl), new PropertyMetadata(false, OnShowResultsPerBoardChanged));

        public static readonly DependencyProperty ShowResultsPerParticipantProperty =
            DependencyProperty.Register(nameof(ShowResultsPerParticipant), typeof(bool), typeof(ServerContentControl), new PropertyMetadata(false));

        public static readonly DependencyProperty ScoringGroupsProperty =
            DependencyProperty.Register(nameof(ScoringGroups), typeof(RangeObservableCollection<ObservableScoringGroup>), typeof(ServerContentControl), new PropertyMetadata(new RangeObservableCollection<ObservableScoringGroup>(), OnScoringGroupsChanged));
        
        /// <summary>
        /// void PrintSection_Click
        /// This handler prints the selected section when the print button is clicked.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// This method retrieves the associated <see cref="ObservableSection"/> from the sender's DataContext
        /// and executes the print command via the <see cref="ReportPrinter"/> if available.
        /// </remarks>
        private void PrintSection_Click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement fe)
            {
                ObservableSection section = fe.DataContext as ObservableSection;
                if (section != null)
                {
                    if (ReportPrinter.PrintSectionCommand?.CanExecute(section) ?? false)
                    {
                        ReportPrinter.PrintSectionCommand.Execute(section);
                    }
                }
            }
        }

        /// <summary>
        /// void PairList_Loaded
        /// This handler initializes the pair list by selecting the first item if none is selected.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The routed event arguments.</param>
        /// <remarks>
        /// This method ensures that when the pair list is loaded, it has a selected item if there are items available.
        /// </remarks>
        private void PairList_Loaded(object sender, RoutedEventArgs e)
        {
            if (pairList.SelectedIndex < 0 && pairList.Items.Count > 0)
            {
                pairList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show results per board.
        /// </summary>
        /// <value>
        /// <c>true</c> if results should be shown per board; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// When set to <c>true</c>, the control will automatically select the first scoring group and
        /// display board-level results.
        /// </remarks>
        public bool ShowResultsPerBoard
        {
            get => (bool)GetValue(ShowResultsPerBoardProperty);
            set => SetValue(ShowResultsPerBoardProperty, value);
        }

        /// <summary>
        /// Handles property changes for ShowResultsPerBoard to update UI state.
        /// </summary>
        /// <param name="d">The dependency object that raised the event.</param>
        /// <param name="e">Event data containing old and new values.</param>
        /// <remarks>
        /// When enabled, automatically selects first scoring group to display board-level results.
        /// </remarks>
        private static void OnShowResultsPerBoardChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is true)
            {
                ServerContentControl ctrl = (ServerContentControl)d;
                ctrl.SelectFirstScoringGroup();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show results per participant.
        /// </summary>
        /// <value>
        /// <c>true</c> if results should be shown per participant; otherwise, <c>false</c>.
        /// </value>
        public bool ShowResultsPerParticipant
        {
            get => (bool)GetValue(ShowResultsPerParticipantProperty);
            set => SetValue(ShowResultsPerParticipantProperty, value);
        }

        /// <summary>
        /// Gets or sets the collection of scoring groups to display in the scoring group list.
        /// </summary>
        /// <value>
        /// A <see cref="RangeObservableCollection{T}"/> containing <see cref="ObservableScoringGroup"/> items.
        /// </value>
        /// <remarks>
        /// When this property changes:
        /// 1. The previous collection's change notifications are detached
        /// 2. The new collection's change notifications are attached
        /// 3. The UI is updated to select the first item in the collection
        /// </remarks>
        public RangeObservableCollection<ObservableScoringGroup> ScoringGroups
        {
            get => (RangeObservableCollection<ObservableScoringGroup>)GetValue(ScoringGroupsProperty);
            set => SetValue(ScoringGroupsProperty, value);
        }

        /// <summary>
        /// Handles changes to the ScoringGroups property.
        /// </summary>
        /// <param name="d">The dependency object that triggered the event (expected to be <see cref="ServerContentControl"/>).</param>
        /// <param name="e">Event data containing old and new values.</param>
        /// <remarks>
        /// This method:
        /// 1. Unsubscribes from the old collection's change notifications
        /// 2. Subscribes to the new collection's change notifications
        /// 3. Triggers selection of the first scoring group if available
        /// </remarks>
        private static void OnScoringGroupsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ServerContentControl control = (ServerContentControl)d;

            // Detach the old collection's change notification.
            if (e.OldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= control.OnScoringGroupsCollectionChanged;
            }

            // Attach the new collection's change notification.
            if (e.NewValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += control.OnScoringGroupsCollectionChanged;
            }

            control.SelectFirstScoringGroup();
        }

        /// <summary>
        /// Handles collection change notifications for the ScoringGroups collection.
        /// </summary>
        /// <param name="sender">The source of the event (ScoringGroups collection).</param>
        /// <param name="e">Event data for the collection change.</param>
        /// <remarks>
        /// This handler keeps the selection in sync with changes to the collection
        /// by selecting the first scoring group again.
        /// </remarks>
        private void OnScoringGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectFirstScoringGroup();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Controls/ServerContentControl.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }

        /// <summary>
        /// Connect
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void Connect(int connectionId, object target)
        {
            switch(connectionId)
            {
                case 30:
                    {
                        global::Microsoft.UI.Xaml.Controls.Grid element30 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        ((global::Microsoft.UI.Xaml.UIElement)element30).DoubleTapped += this.BoardRow_DoubleTapped;
                    }
                    break;
                case 40:
                    {
                        this.scoringGroupList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.Selector)this.scoringGroupList).SelectionChanged += this.ScoringGroupList_SelectionChanged;
                        ((global::Microsoft.UI.Xaml.FrameworkElement)this.scoringGroupList).Loaded += this.ScoringGroupList_Loaded;
                    }
                    break;
                case 41:
                    {
                        this.boardResultHost = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ContentControl>(target);
                    }
                    break;
                case 43:
                    {
                        this.boardSelector = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.GridView>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.Selector)this.boardSelector).SelectionChanged += this.BoardSelector_SelectionChanged;
                    }
                    break;
                case 52:
                    {
                        this.sectionList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.Selector)this.sectionList).SelectionChanged += this.SectionList_SelectionChanged;
                        ((global::Microsoft.UI.Xaml.FrameworkElement)this.sectionList).Loaded += this.SectionList_Loaded;
                    }
                    break;
                case 53:
                    {
                        this.pairList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.Selector)this.pairList).SelectionChanged += this.PairList_SelectionChanged;
                        ((global::Microsoft.UI.Xaml.FrameworkElement)this.pairList).Loaded += this.PairList_Loaded;
                    }
                    break;
                case 54:
                    {
                        this.printPairButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)this.printPairButton).Click += this.PrintSelectedPairs_Click;
                    }
                    break;
                case 55:
                    {
                        this.pairResultsOverview = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.PairResultsOverviewControl>(target);
                    }
                    break;
                case 62:
                    {
                        global::Microsoft.UI.Xaml.Controls.Button element62 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)element62).Click += this.PrintSection_Click;
                    }
                    break;
                case 66:
                    {
                        this.tableSectionList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.Selector)this.tableSectionList).SelectionChanged += this.TableSectionList_SelectionChanged;
                        ((global::Microsoft.UI.Xaml.FrameworkElement)this.tableSectionList).Loaded += this.TableSectionList_Loaded;
                    }
                    break;
                case 67:
                    {
                        this.tableRoundList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                    }
                    break;
                case 68:
                    {
                        this.selectAllTables = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)this.selectAllTables).Checked += this.SelectAllTables_Toggle;
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)this.selectAllTables).Unchecked += this.SelectAllTables_Toggle;
                    }
                    break;
                case 69:
                    {
                        this.tableList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        ((global::Microsoft.UI.Xaml.Controls.Primitives.Selector)this.tableList).SelectionChanged += this.TableList_SelectionChanged;
                    }
                    break;
                default:
                    break;
            }
            this._contentLoaded = true;
        }

        /// <summary>
        /// GetBindingConnector(int connectionId, object target)
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
        {
            global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;

            switch(connectionId)
            {
#if false // the binding classes of these connection ids (obj1, obj20, obj30, obj45, obj49, obj57, obj61, obj65, obj71, obj75, obj79), which the XAML compiler writes, are in no file of the repo
                case 1:
                    {
                        global::Microsoft.UI.Xaml.Controls.UserControl element1 = (global::Microsoft.UI.Xaml.Controls.UserControl)target;
                        ServerContentControl_obj1_Bindings bindings = new ServerContentControl_obj1_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(this);
                        bindings.SetConverterLookupRoot(this);
                        this.Bindings = bindings;
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element1).Loading += bindings.Loading;
                    }
                    break;
#endif
                case 3:
                    {
                        global::Microsoft.UI.Xaml.Controls.StackPanel element3 = (global::Microsoft.UI.Xaml.Controls.StackPanel)target;
                        ServerContentControl_obj3_Bindings bindings = new ServerContentControl_obj3_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element3).DataContext);
                        bindings.SetConverterLookupRoot(this);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element3).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element3, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element3, bindings);
                    }
                    break;
#if false // the binding classes of these connection ids (obj1, obj20, obj30, obj45, obj49, obj57, obj61, obj65, obj71, obj75, obj79), which the XAML compiler writes, are in no file of the repo
                case 20:
                    {
                        global::Microsoft.UI.Xaml.Controls.StackPanel element20 = (global::Microsoft.UI.Xaml.Controls.StackPanel)target;
                        ServerContentControl_obj20_Bindings bindings = new ServerContentControl_obj20_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element20).DataContext);
                        bindings.SetConverterLookupRoot(this);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element20).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element20, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element20, bindings);
                    }
                    break;
                case 30:
                    {
                        global::Microsoft.UI.Xaml.Controls.Grid element30 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                        ServerContentControl_obj30_Bindings bindings = new ServerContentControl_obj30_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element30).DataContext);
                        bindings.SetConverterLookupRoot(this);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element30).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element30, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element30, bindings);
                    }
                    break;
                case 45:
                    {
                        global::Microsoft.UI.Xaml.Controls.Border element45 = (global::Microsoft.UI.Xaml.Controls.Border)target;
                        ServerContentControl_obj45_Bindings bindings = new ServerContentControl_obj45_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element45).DataContext);
                        bindings.SetConverterLookupRoot(this);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element45).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element45, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element45, bindings);
                    }
                    break;
                case 49:
                    {
                        global::Microsoft.UI.Xaml.Controls.Border element49 = (global::Microsoft.UI.Xaml.Controls.Border)target;
                        ServerContentControl_obj49_Bindings bindings = new ServerContentControl_obj49_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element49).DataContext);
                        bindings.SetConverterLookupRoot(this);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element49).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element49, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element49, bindings);
                    }
                    break;
                case 57:
                    {
                        global::Microsoft.UI.Xaml.Controls.Grid element57 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                        ServerContentControl_obj57_Bindings bindings = new ServerContentControl_obj57_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element57).DataContext);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element57).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element57, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element57, bindings);
                    }
                    break;
                case 61:
                    {
                        global::Microsoft.UI.Xaml.Controls.StackPanel element61 = (global::Microsoft.UI.Xaml.Controls.StackPanel)target;
                        ServerContentControl_obj61_Bindings bindings = new ServerContentControl_obj61_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element61).DataContext);
                        bindings.SetConverterLookupRoot(this);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element61).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element61, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element61, bindings);
                    }
                    break;
                case 65:
                    {
                        global::Microsoft.UI.Xaml.Controls.TextBlock element65 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                        ServerContentControl_obj65_Bindings bindings = new ServerContentControl_obj65_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element65).DataContext);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element65).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element65, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element65, bindings);
                    }
                    break;
                case 71:
                    {
                        global::Microsoft.UI.Xaml.Controls.StackPanel element71 = (global::Microsoft.UI.Xaml.Controls.StackPanel)target;
                        ServerContentControl_obj71_Bindings bindings = new ServerContentControl_obj71_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element71).DataContext);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element71).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element71, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element71, bindings);
                    }
                    break;
                case 75:
                    {
                        global::Microsoft.UI.Xaml.Controls.StackPanel element75 = (global::Microsoft.UI.Xaml.Controls.StackPanel)target;
                        ServerContentControl_obj75_Bindings bindings = new ServerContentControl_obj75_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element75).DataContext);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element75).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element75, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element75, bindings);
                    }
                    break;
                case 79:
                    {
                        global::Microsoft.UI.Xaml.Controls.TextBlock element79 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                        ServerContentControl_obj79_Bindings bindings = new ServerContentControl_obj79_Bindings();
                        returnValue = bindings;
                        bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element79).DataContext);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)element79).DataContextChanged += bindings.DataContextChangedHandler;
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element79, bindings);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element79, bindings);
                    }
                    break;
#endif
                default:
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// XamlBindingSetters
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private static partial class XamlBindingSetters
        {
            public static void Set_Microsoft_UI_Xaml_UIElement_Visibility(global::Microsoft.UI.Xaml.UIElement obj, global::Microsoft.UI.Xaml.Visibility value)
            {
                obj.Visibility = value;
            }
            public static void Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(global::Microsoft.UI.Xaml.Controls.ItemsControl obj, global::System.Object value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Object), targetNullValue);
                }
                obj.ItemsSource = value;
            }
            public static void Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase obj, global::System.Windows.Input.ICommand value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = (global::System.Windows.Input.ICommand) global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Windows.Input.ICommand), targetNullValue);
                }
                obj.Command = value;
            }
            public static void Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_AwaitsConfirmation(global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj, global::System.Boolean value)
            {
                obj.AwaitsConfirmation = value;
            }
            public static void Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj, global::System.Boolean value)
            {
                obj.CommandHasExecuted = value;
            }
            public static void Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(global::Microsoft.UI.Xaml.DependencyObject obj, global::System.Object value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Object), targetNullValue);
                }
                global::Microsoft.UI.Xaml.Controls.ToolTipService.SetToolTip(obj, value);
            }
            public static void Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(global::Microsoft.UI.Xaml.Controls.TextBlock obj, global::System.String value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = targetNullValue;
                }
                obj.Text = value ?? global::System.String.Empty;
            }
            public static void Set_Microsoft_UI_Xaml_Documents_Run_Text(global::Microsoft.UI.Xaml.Documents.Run obj, global::System.String value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = targetNullValue;
                }
                obj.Text = value ?? global::System.String.Empty;
            }
            public static void Set_Microsoft_UI_Xaml_Controls_Panel_Background(global::Microsoft.UI.Xaml.Controls.Panel obj, global::Microsoft.UI.Xaml.Media.Brush value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = (global::Microsoft.UI.Xaml.Media.Brush) global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Media.Brush), targetNullValue);
                }
                obj.Background = value;
            }
            public static void Set_Microsoft_UI_Xaml_Controls_TextBlock_Foreground(global::Microsoft.UI.Xaml.Controls.TextBlock obj, global::Microsoft.UI.Xaml.Media.Brush value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = (global::Microsoft.UI.Xaml.Media.Brush) global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Media.Brush), targetNullValue);
                }
                obj.Foreground = value;
            }
            public static void Set_BellaLin_Framework_WinUI_Controls_CloseableFlyout_IsOpened(global::BellaLin.Framework.WinUI.Controls.CloseableFlyout obj, global::System.Boolean value)
            {
                obj.IsOpened = value;
            }
            public static void Set_BellaLin_BCS_UI_Controls_BoardDetailControl_Viewmodel(global::BellaLin.BCS.UI.Controls.BoardDetailControl obj, global::BellaLin.BCS.UI.Viewmodels.BoardDetailViewModel value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = (global::BellaLin.BCS.UI.Viewmodels.BoardDetailViewModel) global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.BoardDetailViewModel), targetNullValue);
                }
                obj.Viewmodel = value;
            }
            public static void Set_BellaLin_BCS_UI_Controls_SuitText_Source(global::Microsoft.UI.Xaml.DependencyObject obj, global::System.String value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = targetNullValue;
                }
                global::BellaLin.BCS.UI.Controls.SuitText.SetSource(obj, value);
            }
            public static void Set_Microsoft_UI_Xaml_Controls_Border_BorderBrush(global::Microsoft.UI.Xaml.Controls.Border obj, global::Microsoft.UI.Xaml.Media.Brush value, global::System.String targetNullValue)
            {
                if (value == null && targetNullValue != null)
                { 
                    value = (global::Microsoft.UI.Xaml.Media.Brush) global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Media.Brush), targetNullValue);
                }
                obj.BorderBrush = value;
            }
        }
    }
}
