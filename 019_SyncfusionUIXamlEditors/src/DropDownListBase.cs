#undef DEBUG

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.System;
using Windows.UI.Text;
using Syncfusion.UI.Xaml.Core;

namespace Syncfusion.UI.Xaml.Editors
{
    using Windows.UI;
    using Windows.UI.Core;
    using System.ComponentModel;

    /// <summary>
    /// Represents a combo box control that extends the functionality of the standard WinUI ComboBox control.
    /// </summary>
    public abstract class DropDownListBase : Control
    {
        #region Constants

        /// <summary>
        /// These are the values SearchMode is compared against for filtering.
        /// </summary>
        internal const string StartsWith = "StartsWith";
        internal const string Contains = "Contains";

        internal const string NormalState = "Normal";
        internal const string PointerOverState = "PointerOver";
        private const string DisabledState = "Disabled";
        private const string HeaderContentPresenter = "HeaderContentPresenter";
        private const string BorderElement = "BorderElement";
        private const string EditableTextBox = "EditableTextBox";
        private const string SelectionBoxTokenContainer = "TokenContainer";
        private const string TokenTextBox = "TokenTextBox";
        private const string DropDownPopup = "DropDownPopup";
        private const string DropDownPopupGrid = "DropDownPopupGrid";
        private const string DropDownContentPresenter = "DropDownContentPresenter";

        private const double HeaderPresenterBelowMargin = 4;
        private const double PopupMarginForNonEditableMode = 1;
        private const double DropDownOpenedHeight = 280;
        /// <summary>
        /// This is the popup grid height while the drop-down is closed.
        /// </summary>
        private const double DropDownClosedHeight = 32;
        private const string SingleSelectionSuggestionTextBlock = "SingleSelectionSuggestionTextBlock";
        private const string MultiSelectionSuggestionTextBlock = "MultiSelectionSuggestionTextBlock";
        private const string NoResultFoundContentPresenter = "NoResultFoundContentPresenter";

        #endregion

        internal ComboBoxSelectionChangingEventArgs _cachedArgs;

        private Border borderElement;

        /// <summary>
        /// Initializes the new instance of the <see cref="DropDownListBase"/> class.
        /// </summary>
        /// <since>17.1.0.29</since>
        public DropDownListBase()
        {
            // SelectedItems is an observable collection, so changes made from outside flow into
            // tokens and the host through OnSelectedItemsCollectionChanged.
            var observableCollection = new ObservableCollection<object>();
            observableCollection.CollectionChanged += OnSelectedItemsCollectionChanged;
            SelectedItems = observableCollection;
            ListView = new SfListView();
            ListView.Owner = this;
            // GroupStyle is the list view's own collection, so group styles added to the control
            // apply to it directly.
            this.GroupStyle = ListView.GroupStyle;
        }

        #region DependencyProperty      

        private ContentPresenter headerPresenter;

        internal ContentPresenter dropDownPresenter;

        private string submittedText = string.Empty;

        /// <summary>
        /// <para>Identifies the <see cref="Text"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts string value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(DropDownListBase), new PropertyMetadata(string.Empty, OnTextChanged));

        /// <summary>
        /// <para>Identifies the <see cref="TextMemberPath"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts string value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty TextMemberPathProperty = DependencyProperty.Register("TextMemberPath", typeof(string), typeof(DropDownListBase), new PropertyMetadata(string.Empty, OnTextMemberPathChanged));

        /// <summary>
        /// <para> Identifies the <see cref="TextBoxStyle"/> dependency property. </para>
        /// </summary>
        /// <value>
        /// It accepts Style value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty TextBoxStyleProperty = DependencyProperty.Register("TextBoxStyle", typeof(Style), typeof(DropDownListBase), new PropertyMetadata(null!, OnTextBoxStyleChanged));

        /// <summary>
        /// <para> Identifies the <see cref="PlaceholderText"/> dependency property. </para>
        /// </summary>
        /// <value>
        /// It accepts string value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.Register("PlaceholderText", typeof(string), typeof(DropDownListBase), new PropertyMetadata(string.Empty, OnPlaceholderTextChanged));

        /// <summary>
        /// <para>Identifies the <see cref="PlaceholderForeground"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="Brush"/>
        /// value
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty PlaceholderForegroundProperty = DependencyProperty.Register("PlaceholderForeground", typeof(Brush), typeof(DropDownListBase), new PropertyMetadata(null));

        /// <summary>
        /// <para> Identifies the <see cref="Header"/> dependency property. </para>
        /// </summary>
        /// <value>
        /// It accepts Object value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(DropDownListBase), new PropertyMetadata(null, OnHeaderChanged));

        /// <summary>
        /// <para> Identifies the <see cref="HeaderTemplate"/> dependency property. </para>
        /// </summary>
        /// <value>
        /// It accepts DataTemplate value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(DropDownListBase), new PropertyMetadata(null, OnHeaderChanged));

        /// <summary>
        /// <para> Identifies the <see cref="Description"/> dependency property. </para>
        /// </summary>
        /// <value>
        /// It accepts Object value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(object), typeof(DropDownListBase), new PropertyMetadata(null));

        /// <summary>
        /// <para>Identifies the <see cref="ItemsSource"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts  object value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(object), typeof(DropDownListBase), new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// <para>Identifies the <see cref="ItemTemplate"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="DataTemplate"/>
        /// value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(DropDownListBase), new PropertyMetadata(null, OnItemTemplateChanged));

        /// <summary>
        /// <para>Identifies the <see cref="ItemTemplateSelector"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="DataTemplateSelector"/>
        /// value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyProperty.Register("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(DropDownListBase), new PropertyMetadata(null, OnItemTemplateChanged));

        /// <summary>
        /// <para> Identifies the <see cref="DisplayMemberPath"/> dependency property. </para>
        /// </summary>
        /// <value>
        /// It accepts string value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register("DisplayMemberPath", typeof(string), typeof(DropDownListBase), new PropertyMetadata(string.Empty, OnDisplayMemberPathChanged));

        /// <summary>
        /// <para>Identifies the <see cref="SelectedItem"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts Object value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(DropDownListBase), new PropertyMetadata(null, OnSelectedItemChanged));

        /// <summary>
        /// <para>Identifies the <see cref="IsDropDownOpen"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts bool value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(DropDownListBase), new PropertyMetadata(false, OnIsDropDownOpenChanged));

        /// <summary>
        /// <para>Identifies the <see cref="MaxDropDownHeight"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts double value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register("MaxDropDownHeight", typeof(double), typeof(DropDownListBase), new PropertyMetadata(double.NaN));

        /// <summary>
        /// <para>Identifies the <see cref="IgnoreDiacritic"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts bool value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty IgnoreDiacriticProperty = DependencyProperty.Register("IgnoreDiacritic", typeof(bool), typeof(DropDownListBase), new PropertyMetadata(true));

        /// <summary>
        /// <para>Identifies the <see cref="TokenItemTemplate"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="DataTemplate"/>
        /// value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty TokenItemTemplateProperty = DependencyProperty.Register("TokenItemTemplate", typeof(DataTemplate), typeof(DropDownListBase), new PropertyMetadata(default(DataTemplate), OnTokenItemTemplateChanged));

        /// <summary>
        /// <para>Identifies the <see cref="TokenItemTemplateSelector"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="DataTemplateSelector"/>
        /// value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty TokenItemTemplateSelectorProperty = DependencyProperty.Register("TokenItemTemplateSelector", typeof(DataTemplateSelector), typeof(DropDownListBase), new PropertyMetadata(default(DataTemplateSelector), OnTokenItemTemplateChanged));

        /// <summary>
        /// <para>Identifies the <see cref="TokenItemStyle"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="Style"/>
        /// value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty TokenItemStyleProperty = DependencyProperty.Register("TokenItemStyle", typeof(Style), typeof(DropDownListBase), new PropertyMetadata(null));

        /// <summary>
        /// <para>Identifies the <see cref="TokenItemStyleSelector"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="StyleSelector"/>
        /// value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty TokenItemStyleSelectorProperty = DependencyProperty.Register("TokenItemStyleSelector", typeof(StyleSelector), typeof(DropDownListBase), new PropertyMetadata(default(StyleSelector)));

        /// <summary>
        /// <para>Identifies the <see cref="SelectedValuePath"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts string value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty SelectedValuePathProperty = DependencyProperty.Register("SelectedValuePath", typeof(string), typeof(DropDownListBase), new PropertyMetadata(string.Empty, OnSelectedValuePathChanged));

        /// <summary>
        /// <para>Identifies the <see cref="SelectedValue"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts Object value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register("SelectedValue", typeof(object), typeof(DropDownListBase), new PropertyMetadata(null, OnSelectedValueChanged));

        /// <summary>
        /// <para>Identifies the <see cref="LeadingView"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts Object value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty LeadingViewProperty = DependencyProperty.Register("LeadingView", typeof(object), typeof(DropDownListBase), new PropertyMetadata(null));

        /// <summary>
        /// <para>Identifies the <see cref="TrailingView"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts Object value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty TrailingViewProperty = DependencyProperty.Register("TrailingView", typeof(object), typeof(DropDownListBase), new PropertyMetadata(null));

        /// <summary>
        /// <para>Identifies the <see cref="HighlightedTextForeground"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="Brush"/>
        /// value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty HighlightedTextForegroundProperty = DependencyProperty.Register("HighlightedTextForeground", typeof(Brush), typeof(DropDownListBase), new PropertyMetadata(null));

        /// <summary>
        /// <para>Identifies the <see cref="HighlightedTextFontWeight"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts FontWeight value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty HighlightedTextFontWeightProperty = DependencyProperty.Register("HighlightedTextFontWeight", typeof(FontWeight), typeof(DropDownListBase), new PropertyMetadata(Microsoft.UI.Text.FontWeights.Bold));

        /// <summary>
        /// <para>Identifies the <see cref="HighlightedTextFontStyle"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="Nullable"/>
        /// of <see cref="FontStyle"/> value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty HighlightedTextFontStyleProperty = DependencyProperty.Register("HighlightedTextFontStyle", typeof(FontStyle?), typeof(DropDownListBase), new PropertyMetadata(default(FontStyle?)));

        /// <summary>
        /// <para>Identifies the <see cref="HighlightedTextFontSize"/> dependency property.</para>
        /// </summary>
        /// <value>
        /// It accepts
        /// <see cref="Nullable"/>
        /// of <see cref="double"/> value.
        /// </value>
        /// <since>17.1.0.29</since>
        public static readonly DependencyProperty HighlightedTextFontSizeProperty = DependencyProperty.Register("HighlightedTextFontSize", typeof(double?), typeof(DropDownListBase), new PropertyMetadata(default(double?)));

        /// <summary>
        /// <para>Identifies the <see cref="NoResultsFoundContent"/> dependency property.</para>
        /// </summary>
        /// <since>18.4.0.38</since>
        public static readonly DependencyProperty NoResultsFoundContentProperty = DependencyProperty.Register("NoResultsFoundContent", typeof(object), typeof(DropDownListBase), new PropertyMetadata(EditorsLocalizationResourceAccessor.Instance.GetLocalizedStringResource("NoResultsFound")));

        /// <summary>
        /// <para>Identifies the <see cref="NoResultsFoundTemplate"/> dependency property.</para>
        /// </summary>
        /// <since>18.4.0.38</since>
        public static readonly DependencyProperty NoResultsFoundTemplateProperty = DependencyProperty.Register("NoResultsFoundTemplate", typeof(DataTemplate), typeof(DropDownListBase), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a string value that represents the text specified in the combo box.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="Text"/> property is used to get or set the text specified in the combo box.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.Text = "Text";
        /// </code>
        /// </remarks>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the member path use for sorting and filtering.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="TextMemberPath"/> property is used to define the member path use for sorting and filtering.
        /// </para> 
        /// </remarks>
        public string TextMemberPath
        {
            get { return (string)GetValue(TextMemberPathProperty); }
            set { SetValue(TextMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is applied to the editable text box shown in token mode.
        /// </summary>
        /// <value>
        /// The value is a <see cref="Style"/> that is applied to the editable text box shown in token mode.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="TextBoxStyle"/> property is used to set the style that is applied to the editable text box shown in token mode.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// // Applying TextBox Style
        /// 
        /// Style TextBoxStyle = new Style(typeof(TextBox));
        /// TextBoxStyle.Setters.Add(new Setter(TextBox.BackgroundProperty, new SolidColorBrush(Colors.Red)));
        /// TextBoxStyle.Setters.Add(new Setter(TextBox.ForegroundProperty, new SolidColorBrush(Colors.White)));
        /// 
        /// comboBox.TextBoxStyle = TextBoxStyle;
        /// </code>
        /// </remarks>
        public Style TextBoxStyle
        {
            get { return (Style)GetValue(TextBoxStyleProperty); }
            set { SetValue(TextBoxStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a string that represents placeholder text in <see cref="EditTextBox"/>.
        /// </summary>
        /// <value>
        /// The value is a <see cref="string"/>, which will be displayed as a placeholder text if there is no string available to display.
        /// </value>
        /// <remarks>
        /// <para> 
        /// The <see cref="PlaceholderText"/> property is used to get or set a string that represents placeholder text which will be displayed in <see cref="EditTextBox"/>.The string will be displayed when input string is empty or null. 
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.PlaceholderText = "Placeholder";
        /// </code>
        /// </remarks>
        public string PlaceholderText
        {
            get { return (string)GetValue(PlaceholderTextProperty); }
            set { SetValue(PlaceholderTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush to apply to the <see cref="PlaceholderText"/>.
        /// </summary>
        /// <value>
        /// The value is a <see cref="Brush"/> that is used to change the default foreground color of the <see cref="PlaceholderText"/>.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="PlaceholderForeground"/> property is used to get or set a <see cref="Brush"/> that is used to change the default foreground color of the <see cref="PlaceholderText"/>.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.PlaceholderForeground = new SolidColorBrush(Colors.Red);
        /// </code>
        /// </remarks>
        public Brush PlaceholderForeground
        {
            get { return (Brush)GetValue(PlaceholderForegroundProperty); }
            set { SetValue(PlaceholderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data that is used to generate the content of the header top of the Control.
        /// </summary>
        /// <value>
        /// The value is a <see cref="object"/>  that is used to set data to generate the content of the header to the top of the Control.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="Header"/> property is used to get or set the data that is used to generate the content of the header to the top of the Control.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.Header = "Search";
        /// </code>
        /// </remarks>
        public object Header
        {
            get { return (object)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a DataTemplate that specifies the visualization of the header for the Control.
        /// </summary>
        /// <value>
        /// The value is a <see cref="DataTemplate"/> that specifies the visualization of the header for the control.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="HeaderTemplate"/> property is used to set or get a DataTemplate that specifies visualization of the header for the control.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// XAML:
        /// &lt;dropdown:DropDownListBase.HeaderTemplate>
        ///   &lt;DataTemplate>
        ///     &lt;TextBlock Text="Search">&lt;/TextBlock>
        ///   &lt;/DataTemplate>
        /// &lt;/dropdown:DropDownListBase.HeaderTemplate>
        /// </code>
        /// </remarks>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the  data that is used to generate the content of the footer bottom of the Control.
        /// </summary>
        /// <value>
        /// The value is a <see cref="object"/>  that is used to set data to generate the content of the footer to the bottom of the Control.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="Description"/> property is used to get or set the data that is used to generate the content of the footer to the bottom the Control.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// comboBox.Description = "Description";
        /// </code>
        /// </remarks>
        public object Description
        {
            get { return (object)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a collection used to generate the content of the control.
        /// </summary> 
        /// <value>
        /// The value is an <see cref="IEnumerable"/>that is used to get or set the items to be displayed in the popup
        /// </value>
        public object ItemsSource
        {
            get { return (object)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DataTemplate used to display each item in the control.
        /// </summary>
        /// <value>
        /// The value is a <see cref="DataTemplate"/> that is used to set the template to each item in the popup.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="ItemTemplate"/> property is used to get or set the DataTemplate used to display each item in the popup.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// XAML:
        /// &lt;dropdown:DropDownListBase.ItemTemplate>
        ///   &lt;DataTemplate>
        ///     &lt;Grid>
        ///       &lt;Grid.RowDefinitions>
        ///         &lt;RowDefinition Height="40"/>
        ///       &lt;/Grid.RowDefinitions>
        ///       &lt;Grid.ColumnDefinitions>
        ///         &lt;ColumnDefinition Width="50" />
        ///         &lt;ColumnDefinition Width="150" />
        ///         &lt;ColumnDefinition Width="100" />
        ///       &lt;/Grid.ColumnDefinitions>
        ///
        ///       &lt;CheckBox Grid.Column="0" Content="{Binding Tasks}" />
        ///       &lt;TextBlock Grid.Column="1" Text="{Binding TasksName}" TextAlignment="Left" />
        ///       &lt;TextBlock Grid.Column="2" Text="{Binding Priceinfo}"/>
        ///     &lt;/Grid>
        ///   &lt;/DataTemplate>
        /// &lt;/dropdown:DropDownListBase.ItemTemplate>
        /// </code>
        /// </remarks>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template that selects the <see cref="DropDownListBase.ItemTemplate"/> value based on custom logic.
        /// </summary>
        /// <value>
        /// The value is a <see cref="DataTemplateSelector"/> that provides access to any data template selection logic based on custom logic.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref= "ItemTemplateSelector"/> property is used to set or get the template that selects the <see cref= "DropDownListBase.ItemTemplate"/> based on custom logic.
        /// </para>
        /// <para>
        /// The <see cref= "ItemTemplate"/> property will be ignored whenever the <see cref= "ItemTemplateSelector"/> is set with a valid value. The standard <see cref= "DataTemplateSelector"/> is recommended to achieve the applying of item templates based on desired cases.
        /// </para>
        /// <para>One example of a template selector is the TemplateSelector class.
        /// This class extends from the DataTemplateSelector class. In this custom template selector, the Task property of the item data objects is used to select the appropriate
        /// DataTemplate for the item.</para>
        /// 
        /// <b>Example:</b>
        /// <code>
        /// #region TemplateSelector
        /// class ViewModel
        /// {
        ///     public string Description { get; set; }
        ///     public string Task { get; set; }
        /// }
        /// public class TemplateSelector : DataTemplateSelector
        /// {
        /// protected override DataTemplate SelectTemplateCore(object item, DependencyObject  container)
        /// {
        /// var viewModel = (ViewModel)item;
        ///   return viewModel .Task == "class template" ? TemplateOne : TemplateTwo;
        /// }
        /// 
        /// public DataTemplate TemplateOne { get; set; }
        /// public DataTemplate TemplateTwo { get; set; }
        /// }
        /// #endregion
        /// 
        /// public MainPage()
        /// {
        ///  InitializeComponent();
        /// this.comboBox.ItemTemplateSelector= new TemplateSelector();
        /// 
        /// List&lt;ViewModel&gt; viewModelCollection = new List&lt;ViewModel&gt;() 
        ///             { 
        ///                   new ViewModel(){Description="SfComboBox",Task="class template"},
        ///                   new ViewModel(){Description="SfComboBox",Task="class template"}, 
        ///                   new ViewModel(){Description="SfComboBox",Task="class template"},
        ///                   new ViewModel(){Description="SfComboBox",Task="class template Selector"},
        ///                   new ViewModel(){Description="SfComboBox",Task="class template Selector"},
        ///                   new ViewModel(){Description="SfComboBox",Task="class template Selector"} 
        ///             };
        /// comboBox.ItemsSource= viewModelCollection;
        /// }
        /// </code>
        /// <code>
        /// XAML:
        /// &lt;Window.Resources&gt;
        /// &lt;dropdown:ItemsTemplateSelector x:Key="templateSelector" &gt;
        /// &lt;dropdown:ItemsTemplateSelector.TemplateOne&gt;
        ///     &lt;dropdown:DataTemplate&gt;  
        ///      &lt;TextBlock x:Name="textBlock" Text="{Binding Description}" Foreground="Purple"  TextAlignment="Left"  FontSize="12" /&gt;
        ///     &lt;/dropdown:DataTemplate&gt;
        /// &lt;/dropdown:ItemsTemplateSelector.TemplateOne&gt;
        /// &lt;dropdown:ItemsTemplateSelector.TemplateTwo&gt;
        ///     &lt;dropdown:DataTemplate&gt;
        ///      &lt;TextBlock Text="{Binding Description}" Foreground="Black" TextAlignment="Left" FontSize="12" /&gt; 
        ///    &lt;/dropdown:DataTemplate&gt;
        /// &lt;/dropdown:ItemsTemplateSelector.TemplateTwo&gt;
        /// 
        /// &lt;/dropdown:ItemsTemplateSelector&gt;  
        /// &lt;/Window.Resources&gt;
        /// &lt;Grid HorizontalAlignment="Center" VerticalAlignment="Top"&gt;
        /// &lt;dropdown:DropDownListBase x:Name="comboBox" ItemTemplateSelector ="{StaticResource templateSelector}"&gt;
        /// &lt;/Grid&gt;
        /// </code>
        /// <para>Similarly for TokenItemTemplateSelector property.</para>
        /// </remarks>
        public DataTemplateSelector ItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the member path use for display.
        /// </summary>
        /// <value>
        /// The value is a <see cref="String"/> property  use for display.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="DisplayMemberPath"/> property is used to get or set the member path used for display.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// List&lt;Student> StudentCollection = new List&lt;Student>();
        /// StudentCollection.Add(new Student() { PersonalKey = "3333", Priceinfo = "$20.50" });
        /// StudentCollection.Add(new Student() { PersonalKey = "1432", Priceinfo = "$60.65" });
        /// StudentCollection.Add(new Student() { PersonalKey = "1765", Priceinfo = "$45.80" });
        /// StudentCollection.Add(new Student() { PersonalKey = "4321", Priceinfo = "$10.25" });
        /// StudentCollection.Add(new Student() { PersonalKey = "1243", Priceinfo = "$55.00" });
        /// StudentCollection.Add(new Student() { PersonalKey = "5432", Priceinfo = "$40.50" });
        ///   comboBox.DisplayMemberPath = "PersonalKey";
        ///   comboBox.ItemsSource = StudentCollection;
        /// </code>
        /// </remarks>
        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies one selected item from the items collection.
        /// </summary>
        /// <value>
        /// The selected item. The default value is null.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="SelectedItem"/> property is used to get or set the selected item.
        ///  <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.SelectedItem = list[0];
        /// </code>
        /// </remarks>
        public object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private IList<object> selectedItems;

        /// <summary>
        /// Gets the collection of items that were used for the selection.
        /// </summary>
        /// <value>
        /// An <see cref="IEnumerable{T}"/>that is used to get the items to chanage the selection.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="SelectedItems"/> property is used to get the collection of items that were used for the selection in the dropdown list.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// var selectedItems = comboBox.SelectedItems;
        /// </code>
        /// </remarks>
        public IList<object> SelectedItems
        {
            get { return selectedItems; }
            internal set { selectedItems = value; }
        }

        private IObservableVector<GroupStyle> groupStyle;

        /// <summary>
        /// Gets the GroupStyle objects that describe the groups to display.
        /// </summary>
        /// <value>
        /// A collection of <see cref="Microsoft.UI.Xaml.Controls.GroupStyle"/> objects that describe the groups.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="GroupStyle"/> property is used to get the GroupStyle objects that describe the groups to display.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// GroupStyle style = new GroupStyle();
        /// Style newstyle = new Style(typeof(GroupItem));
        /// newstyle.Setters.Add(new Setter(FrameworkElement.MarginProperty, "2,0,1,2"));
        /// style.ContainerStyle = newstyle;
        /// 
        /// comboBox.GroupStyle.Add(style);
        /// </code>
        /// </remarks>
        public IObservableVector<GroupStyle> GroupStyle
        {
            get { return groupStyle; }
            internal set { groupStyle = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dropdown list is open for user interaction and the items collection is opened to show available values.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="IsDropDownOpen"/> property is used to get or set a value whether the DropDown is open.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.IsDropDownOpen=true;
        /// </code>
        /// </remarks>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether diacritics are ignored when filtering
        /// </summary>
        public bool IgnoreDiacritic
        {
            get { return (bool)GetValue(IgnoreDiacriticProperty); }
            set { SetValue(IgnoreDiacriticProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the maximum height of the drop-down portion of the control.
        /// </summary>
        /// <value>
        /// The value is a <see cref="double"/> that represents the maximum height of the drop-down portion of the control.
        ///The default value is double.NaN.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="MaxDropDownHeight"/> property is used to get or set a value that represents the maximum height of the drop-down portion of the control.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.MaxDropDownHeight = 50;
        /// </code>
        /// </remarks>
        public double MaxDropDownHeight
        {
            get { return (double)GetValue(MaxDropDownHeightProperty); }
            set { SetValue(MaxDropDownHeightProperty, value); }
        }


        /// <summary>
        /// Gets or sets the DataTemplate used to display each token item in the control.
        /// </summary>
        /// <value>
        /// The value is a <see cref="DataTemplate"/> that is used to set the template to each token item in the control.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="TokenItemTemplate"/> property is used to get or set the DataTemplate used to display each token item in the control.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// XAML:
        /// &lt;dropdown:DropDownListBase.TokenItemTemplate>
        ///   &lt;DataTemplate>
        ///     &lt;Border Background="Gray">
        ///       &lt;Grid>
        ///         &lt;Grid.ColumnDefinitions>
        ///           &lt;ColumnDefinition Width="*" />
        ///           &lt;ColumnDefinition Width="Auto" />
        ///         &lt;/Grid.ColumnDefinitions>
        ///         &lt;TextBlock Grid.Column="0" VerticalAlignment="Center" TextAlignment="Left" />
        ///       &lt;/Grid>
        ///     &lt;/Border>
        ///   &lt;/DataTemplate>
        /// &lt;/dropdown:DropDownListBase.TokenItemTemplate>
        /// </code>
        /// </remarks>
        public DataTemplate TokenItemTemplate
        {
            get { return (DataTemplate)GetValue(TokenItemTemplateProperty); }
            set { SetValue(TokenItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template that selects the <see cref="DropDownListBase.TokenItemTemplate"/> value based on custom logic.
        /// </summary>
        /// <value>
        /// The value is a <see cref="DataTemplateSelector"/> that provides access to any data template selection logic based on custom logic.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref= "TokenItemTemplateSelector"/> property is used to set or get the template that selects the <see cref= "DropDownListBase.TokenItemTemplate"/> based on custom logic.
        /// </para>
        /// <para>
        /// The <see cref= "TokenItemTemplate"/> property will be ignored whenever the <see cref= "TokenItemTemplateSelector"/> is set with a valid value. The standard <see cref= "DataTemplateSelector"/> is recommended to achieve the applying of item templates based on desired cases.
        /// </para>
        /// <para>One example of a template selector is the TemplateSelector class.
        /// This class extends from the DataTemplateSelector class. In this custom template selector, the Task property of the item data objects is used to select the appropriate
        /// DataTemplate for the item.</para>
        /// 
        /// <b>Example:</b>
        /// <code>
        /// #region TemplateSelector
        /// class ViewModel
        /// {
        ///     public string Description { get; set; }
        ///     public string Task { get; set; }
        /// }
        /// 
        /// class TemplateSelector : DataTemplateSelector
        /// {
        /// protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
        /// {
        ///   var viewModel = (ViewModel)item;
        ///   return viewModel.Task == "class template" ? TemplateOne : TemplateTwo;
        /// }
        /// 
        ///  public DataTemplate TemplateOne { get; set; }
        ///  public DataTemplate TemplateTwo { get; set; }
        /// }
        /// #endregion
        /// 
        /// public MainPage()
        /// {
        ///  InitializeComponent();
        /// this.comboBox.TokenItemTemplateSelector= new TemplateSelector();
        /// 
        /// List&lt;ViewModel&gt; viewModelCollection = new List&lt;ViewModel&gt;() 
        ///             { 
        ///                   new ViewModel(){Description="SfComboBox",Task="class template"},
        ///                   new ViewModel(){Description="SfComboBox",Task="class template"}, 
        ///                   new ViewModel(){Description="SfComboBox",Task="class template"},
        ///                   new ViewModel(){Description="SfComboBox",Task="class template Selector"},
        ///                   new ViewModel(){Description="SfComboBox",Task="class template Selector"},
        ///                   new ViewModel(){Description="SfComboBox",Task="class template Selector"} 
        ///             };
        /// comboBox.ItemsSource= viewModelCollection;
        /// }
        /// </code>
        /// <code>
        /// XAML:
        /// &lt;Window.Resources&gt;
        /// &lt;dropdown:ItemsTemplateSelector x:Key="templateSelector" &gt;
        /// &lt;dropdown:ItemsTemplateSelector.TemplateOne&gt;
        ///     &lt;dropdown:DataTemplate&gt;  
        ///      &lt;Border Background="Blue"&gt;
        ///       &lt;TextBlock x:Name="textBlock" Text="{Binding Description}" Foreground="Purple"  TextAlignment="Left"  FontSize="12" /&gt;  
        ///     &lt;/Border&gt;
        ///     &lt;/dropdown:DataTemplate&gt;
        /// &lt;/dropdown:ItemsTemplateSelector.TemplateOne&gt;
        /// &lt;dropdown:ItemsTemplateSelector.TemplateTwo&gt;
        ///     &lt;dropdown:DataTemplate&gt;
        ///      &lt;Border Background="Aquamarine"&gt; 
        ///      &lt;TextBlock Text="{Binding Description}" Foreground="Black" TextAlignment="Left" FontSize="12" /&gt;  
        ///      &lt;/Border&gt;
        ///    &lt;/dropdown:DataTemplate&gt;
        /// &lt;/dropdown:ItemsTemplateSelector.TemplateTwo&gt;
        /// 
        /// &lt;/dropdown:ItemsTemplateSelector&gt;  
        /// &lt;/Window.Resources&gt;
        /// &lt;Grid HorizontalAlignment="Center" VerticalAlignment="Top"&gt;
        /// &lt;dropdown:DropDownListBase x:Name="comboBox" TokenItemTemplateSelector ="{StaticResource templateSelector}"&gt;
        /// &lt;/Grid&gt;
        /// </code>
        /// </remarks>
        public DataTemplateSelector TokenItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(TokenItemTemplateSelectorProperty); }
            set { SetValue(TokenItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Style for the token item in the editable token container.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="TokenItemStyle"/> property is used to get or set the Style used to display each item in the control.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// Style style = new Style(typeof(ListViewItem));
        /// Setter margin = new Setter();
        /// margin.Property = ListViewItem.MarginProperty;
        /// margin.Value = new Thickness(0.5);
        /// style.Setters.Add(margin);
        /// comboBox.TokenItemStyle = style;
        /// </code>
        /// </remarks>
        public Style TokenItemStyle
        {
            get { return (Style)GetValue(TokenItemStyleProperty); }
            set { SetValue(TokenItemStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template that selects the <see cref="DropDownListBase.TokenItemStyle"/> value based on custom logic.
        /// </summary>
        /// <value>
        /// The value is a <see cref="StyleSelector"/> that provides access to any style selection logic.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref= "TokenItemStyleSelector"/> property is used to set or get the template that selects the <see cref= "DropDownListBase.TokenItemStyle"/> based on custom logic.
        /// </para>
        /// <para>
        /// The <see cref= "TokenItemStyle"/> property in <see cref="DropDownListBase"/> will be ignored whenever the <see cref= "TokenItemStyleSelector"/> is set with a valid value. The standard <see cref="StyleSelector"/> class is recommended to achieve applying style based on desired cases.
        /// </para>
        /// <para>One example of a template selector is the ItemStyleSelector class.
        /// This class extends from the StyleSelector class. In this custom template selector,Task property of the item data objects are used to select the appropriate
        /// Style for the item.</para>
        /// 
        /// <b>Example:</b>
        /// <code>
        /// #region stylestSelectorSource
        /// class ViewModelstyle
        /// {
        ///   public string Description { get; set; }
        ///   public string Task { get; set; }
        /// }
        /// 
        /// class ItemStyleSelector : StyleSelector
        /// {
        ///   protected override Style SelectStyleCore(object item, DependencyObject container)
        ///   {
        ///     Style style = new Style();
        /// 
        ///     if (((ViewModelstyle)(item)).Task == "Style1")
        ///     {
        ///       Setter background=new Setter();
        ///       background.Property=ListViewItem.BackgroundProperty;
        ///       background.Value=new SolidColorBrush(Colors.Gray);
        ///       Setter foreground=new Setter();
        ///       foreground.Property=ListViewItem.ForegroundProperty;
        ///       foreground.Value=new SolidColorBrush(Colors.White);
        /// 
        ///       style.Setters.Add(background); 
        ///       style.Setters.Add(foreground);
        ///       return style;
        ///     }
        ///     else
        ///     {
        ///       Setter background=new Setter();
        ///       background.Property=ListViewItem.BackgroundProperty;
        ///       background.Value=new SolidColorBrush(Colors.LightBlue);
        ///       Setter foreground=new Setter();
        ///       foreground.Property=ListViewItem.ForegroundProperty;
        ///       foreground.Value=new SolidColorBrush(Colors.White);
        /// 
        ///       style.Setters.Add(background);
        ///       style.Setters.Add(foreground);
        ///       return style;
        ///     }
        ///   }
        /// }
        /// #endregion
        /// 
        /// public MainPage()
        /// {
        ///  InitializeComponent();
        /// 
        ///  List&lt;ViewModelstyle&gt; defaultCollection = new List&lt;ViewModelstyle&gt;()
        ///  {
        ///    new ViewModelstyle(){Description="1.IntroSfNoteBook",Task="Style1"},
        ///    new ViewModelstyle(){Description="2.TestStep",Task="Style1"},
        ///    new ViewModelstyle(){Description="3.TestStep",Task="Style1"},
        ///    new ViewModelstyle(){Description="1.IntroSfDataGrid",Task="Style2"},
        ///    new ViewModelstyle(){Description="2.TestComponent",Task="Style2"},
        ///    new ViewModelstyle(){Description="3.DataGridCellType",Task="Style2"}
        ///  };
        /// 
        ///  this.comboBox.TokenItemStyleSelector = new ItemStyleSelector(); 
        ///  comboBox.ItemsSource= defaultCollection;
        /// }
        /// </code>
        /// </remarks>
        public StyleSelector TokenItemStyleSelector
        {
            get { return (StyleSelector)GetValue(TokenItemStyleSelectorProperty); }
            set { SetValue(TokenItemStyleSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a property that determines the value of data model object to be obtained when SelectedValue or SelectedValue is set to a string. It can also be used for element-to-element binding to pass an item's value as selection.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="SelectedValuePath"/> property is used to get or set a property that determines the value of data model object to be obtained when SelectedValue or SelectedValue is set to a string. It can also be used for element-to-element binding to pass an item's value as selection.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// comboBox.ItemsSource=new List&lt;Student>() {
        /// new Student() {ID = "3333",ClassName="nine"},
        /// new Student() {ID = "1223",ClassName="Eleven"},
        /// new Student() { ID="3335",ClassName="eight"}};
        /// comboBox.DisplayMemberPath="ID";
        /// comboBox.SelectedValuePath="ClassName";
        /// comboBox.SelectedValue="Eleven";
        /// </code>
        /// </remarks>
        public string SelectedValuePath
        {
            get { return (string)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data model object of the item to select when SelectedValue or SelectedValue is set to a string. It can also be used for element-to-element binding to pass an item's value as selection and vice-versa.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="SelectedValue"/> property is used to get or set the data model object of the item to select when SelectedValue or SelectedValue is set to a string. It can also be used for element-to-element binding to pass an item's value as selection and vice-versa. The SelectedValuePath and DisplayMemberPath properties must be set before setting SelectedValue or SelectedValue to a string. The value of DisplayMemberPath will be ignored when the value of SelectedValuePath is set.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// comboBox.ItemsSource=new List&lt;Student>() {
        /// new Student() {ID = "3333",ClassName="nine"},
        /// new Student() {ID = "1223",ClassName="Eleven"},
        /// new Student() { ID="3335",ClassName="eight"}};
        /// comboBox.DisplayMemberPath="ID";
        /// comboBox.SelectedValuePath="ClassName";
        /// comboBox.SelectedValue="Eleven";
        /// </code>
        /// </remarks>
        public object SelectedValue
        {
            get { return (object)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the leading view, which displays at left side that is used to represent the actual content of the control.
        /// </summary>
        /// <value>
        /// The value is a <see cref="object"/> that specifies the content of the leading view.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="LeadingView"/> property is used to get or set the content of the leading view, which displays at left side that is used to represent the actual content of the control.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.LeadingView = "Leading";
        /// </code>
        /// </remarks>
        public object LeadingView
        {
            get { return (object)GetValue(LeadingViewProperty); }
            set { SetValue(LeadingViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the trailing view, which displays to the right of the Combo box that is used to represent the actual content of the control.
        /// </summary>
        /// <value>
        /// The value is a <see cref="object"/> that specifies the content of the trailing view.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="TrailingView"/> property is used to get or set the content of the trailing view, which displays at right side that is used to represent the actual content of the control.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.TrailingView = "Trailing";
        /// </code>
        /// </remarks>
        public object TrailingView
        {
            get { return (object)GetValue(TrailingViewProperty); }
            set { SetValue(TrailingViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of the suggestion list text that is highlighted.
        /// </summary>
        /// <value>
        /// The value is a <see cref="Brush"/> that specifies the color of the highlighted text when filtering.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="HighlightedTextForeground"/> property is used to get or set the foreground color of the suggestion list text that is highlighted.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.HighlightedTextForeground = new SolidColorBrush(Colors.Red);
        /// </code>
        /// </remarks>
        public Brush HighlightedTextForeground
        {
            get { return (Brush)GetValue(HighlightedTextForegroundProperty); }
            set { SetValue(HighlightedTextForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font weight to apply to the highlighted portions of the item.
        /// </summary>
        /// <value>
        /// The value is a <see cref="FontWeight"/> that specifies the font weight to be applied to the highlighted portion in the item when filtering.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="HighlightedTextFontWeight"/> property is used to get or set the font weight to apply to the suggestion list text that is highlighted.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.HighlightedTextFontWeight = FontWeights.Bold;
        /// </code>
        /// </remarks>
        public FontWeight HighlightedTextFontWeight
        {
            get { return (FontWeight)GetValue(HighlightedTextFontWeightProperty); }
            set { SetValue(HighlightedTextFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font style to apply to highlighted portions of the text.
        /// </summary>
        /// <value>
        /// The value is a <see cref="FontStyle"/> that specifies the font style to be applied to the highlighted portion in the item when filtering.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="HighlightedTextFontStyle"/> property is used to get or set the font style to apply to the suggestion list text that is highlighted.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.HighlightedTextFontStyle = FontStyle.Normal;
        /// </code>
        /// </remarks>
        public FontStyle? HighlightedTextFontStyle
        {
            get { return (FontStyle?)GetValue(HighlightedTextFontStyleProperty); }
            set { SetValue(HighlightedTextFontStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size to be applied to the highlighted portions of the item.
        /// </summary>
        /// <value>
        /// The value is a <see cref="double"/> that specifies the font size to be applied to the highlighted portion of the item when filtering.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <see cref="HighlightedTextFontSize"/> property is used to get or set the font size to apply to the suggestion list text that is highlighted.
        /// <b>Example:</b>
        /// </para>
        /// <code>
        /// InitializeComponent();
        /// 
        /// var list = new List&lt;string> { "Syncfusion", "Microsoft", "Google" };
        /// comboBox.ItemsSource = list;
        /// 
        /// comboBox.HighlightedTextFontSize = 12;
        /// </code>
        /// </remarks>
        public double? HighlightedTextFontSize
        {
            get { return (double?)GetValue(HighlightedTextFontSizeProperty); }
            set { SetValue(HighlightedTextFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content that has to be displayed when no records matching with the search words.
        /// </summary>
        /// <since>18.4.0.38</since>
        public object NoResultsFoundContent
        {
            get { return (object)GetValue(NoResultsFoundContentProperty); }
            set { SetValue(NoResultsFoundContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template used to display the content when no records matching with the search words.
        /// </summary>
        /// <since>18.4.0.38</since>
        public DataTemplate NoResultsFoundTemplate
        {
            get { return (DataTemplate)GetValue(NoResultsFoundTemplateProperty); }
            set { SetValue(NoResultsFoundTemplateProperty, value); }
        }

        #endregion

        #region Properties

        internal TextBox EditTextBox { get; set; }

        internal IListWrapper DropDownListHost { get; set; }

        internal Popup DropdownPopup { get; set; }

        internal SfListView ListView { get; set; }

        internal Grid DropdownPopupGrid { get; set; }

        internal TokenContainer TokenContainer { get; set; }

        internal TextBox TokenEditTextBox { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the SelectionUpdatedInternally is enabled or not.
        /// </summary>
        /// <since>17.1.0.29</since>
        internal bool IsSelectionUpdatedInternally { get; set; }

        /// <summary>
        /// Indicates whether the processing is filtering.
        /// </summary>
        internal bool IsFiltering { get; set; }

        /// <summary>
        /// Indicates whether the drop-down selection is being updated internally.
        /// </summary>
        internal bool IsDropDownSelectionUpdatedInternally { get; set; }
        internal abstract string SearchMode { get; }

        internal abstract bool IsEditableMode { get; }

        internal abstract bool IsSingleSelectionMode { get; }

        internal abstract object DropDownHighlightItem { get; }

        internal abstract bool IsTokenMode { get; }

        internal abstract bool IsTextWithSelectionAppendMode { get; }

        internal abstract bool CanAcceptNullValue { get; }
        /// <summary>
        /// This is the last text typed while filtering, passed to the highlight update.
        /// </summary>
        internal string enteredText;

        /// <summary>
        /// Gets or sets a value that represents the single selection suggestion textBlock.
        /// </summary>
        /// <since>17.1.0.29</since>
        public TextBlock singleSelectionSuggestionTextBlock { get; set; }

        /// <summary>
        /// Gets or sets a value that represents the multi selection suggestion textBlock.
        /// </summary>
        /// <since>17.1.0.29</since>
        public TextBlock multiSelectionSuggestionTextBlock { get; set; }

        /// <summary>
        /// Gets or sets the no results found content presenter.
        /// </summary>
        /// <since>19.4.0.45</since>
        internal ContentPresenter noResultPresenter { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the template parts and initializes the control when a new template is applied.
        /// </summary>
        /// <since>17.1.0.29</since>
        protected override void OnApplyTemplate()
        {
            borderElement = GetTemplateChild(BorderElement) as Border;

            headerPresenter = GetTemplateChild(HeaderContentPresenter) as ContentPresenter;

            EditTextBox = GetTemplateChild(EditableTextBox) as TextBox;

            DropdownPopup = GetTemplateChild(DropDownPopup) as Popup;

            DropdownPopupGrid = GetTemplateChild(DropDownPopupGrid) as Grid;

            // This adds to the existing Translation rather than assigning it. Each OnApplyTemplate
            // call therefore lifts the popup grid another 32 along z.
            DropdownPopupGrid.Translation += new System.Numerics.Vector3(0, 0, 32);

            dropDownPresenter = GetTemplateChild(DropDownContentPresenter) as ContentPresenter;

            TokenContainer = GetTemplateChild(SelectionBoxTokenContainer) as TokenContainer;

            singleSelectionSuggestionTextBlock = GetTemplateChild(SingleSelectionSuggestionTextBlock) as TextBlock;

            noResultPresenter = GetTemplateChild(NoResultFoundContentPresenter) as ContentPresenter;

            // This is dereferenced without a null check, so the template must contain a
            // TokenContainer part. The same holds for DropDownPopupGrid and
            // DropDownContentPresenter above.
            TokenContainer.Owner = this;

            // A host assigned before the template is applied is kept. Only a missing host falls
            // back to the built-in list view.
            if (DropDownListHost == null)
                DropDownListHost = ListView;

            dropDownPresenter.Content = DropDownListHost;

            // Events are hooked before values are initialized, so text changes made by
            // InitializeValues already reach the handlers.
            HookEvents();
            InitializeValues();            
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Called before the GotFocus event occurs. 
        /// </summary>
        /// <param name="e">The data for the event. </param>
        /// <since>17.1.0.29</since>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            if (this.EditTextBox != null && this.IsEditableMode && this.IsSingleSelectionMode && !this.IsDropDownOpen)
            {
                this.EditTextBox.SelectAll();
            }
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Called before the LostFocus event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        /// <since>17.1.0.29</since>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            if (IsEditableMode)
            {
                if (this.EditTextBox != null && this.IsSingleSelectionMode)
                {
                    // If the box still shows the last submitted text, nothing new was typed, so
                    // the selected item's text is simply re-rendered. Otherwise the typed text is
                    // resolved into a selection.
                    if (submittedText == this.EditTextBox.Text)
                    {
                        this.UpdateSelectedItemText();
                    }
                    else
                    {
                        this.UpdateSelectedItemFromText();
                    }
                }
                else if (this.TokenEditTextBox != null && !this.IsSingleSelectionMode && this.IsTokenMode)
                {
                    // considerValidItem is false only when the drop-down is open and Tab is not
                    // held, for example when focus leaves toward the popup. Tab, or losing focus
                    // with the drop-down closed, lets a matched item be added as a token.
                    var value = !DateTimeHandler.GetVirtualKeyStates(VirtualKey.Tab).HasFlag(CoreVirtualKeyStates.Down) && this.IsDropDownOpen ? false : true;
                    this.UpdateSelectedItemsFromText(value);
                }
            }
            // ClosePopup returns early while focus is still inside the control. Losing focus to an
            // inner part therefore keeps the drop-down open.
            this.ClosePopup();
            if (!IsDropDownOpen)
            {
                VisualStateManager.GoToState(this, NormalState, true);
            }
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Called before the KeyUp event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        /// <since>17.1.0.29</since>
        protected override void OnKeyUp(KeyRoutedEventArgs e)
        {
            // IsFiltering marks text changes that come from typing. Clearing it on key up means
            // later programmatic text changes do not trigger a filter pass.
            IsFiltering = false;
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Called before the PointerEntered event occurs. 
        /// </summary>
        /// <param name="e">The data for the event.</param>
        /// <since>17.1.0.29</since>
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            base.OnPointerEntered(e);
            if (!this.IsDropDownOpen && !IsKeyboardFocusWithInControl())
            {
                VisualStateManager.GoToState(this, PointerOverState, true);
            }
        }

        /// <summary>
        /// Called before the PointerExited event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        /// <since>17.1.0.29</since>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            base.OnPointerExited(e);
            if (!this.IsDropDownOpen && !IsKeyboardFocusWithInControl())
            {
                VisualStateManager.GoToState(this, NormalState, true);
            }
        }

        /// <summary>
        ///  Releases the unmanaged resources used by the <see cref="DropDownListBase"/> and optionally releases the managed resources.
        /// </summary>
        /// <since>17.1.0.29</since>
        public virtual void Dispose()
        {
            // Events are detached before state is cleared, so clearing Text and SelectedItem does
            // not run handlers against parts being released.
            this.UnhookEvents();
            this.submittedText = null;
            this.Text = null;
            this.SelectedItem = null;
            if (this.GroupStyle != null)
            {
                if (this.GroupStyle.Any())
                {
                    this.GroupStyle.Clear();
                }
                this.GroupStyle = null;
            }
            if (this.SelectedItems != null)
            {
                if (this.SelectedItems.Any())
                {
                    this.SelectedItems.Clear();
                }
                this.SelectedItems = null;
            }
            this.TokenEditTextBox = null;
            if (this.TokenContainer != null)
            {
                this.TokenContainer.Dispose();
                this.TokenContainer = null;
            }
            this.borderElement = null!;
            this.headerPresenter = null!;
            this.DropDownListHost = null;
            this.DropdownPopup = null;
            this.DropdownPopupGrid = null;
            this.EditTextBox = null;
            if (this.ListView != null)
            {
                this.ListView.Dispose();
                this.ListView = null;
            }
            // The presenter's content may be a host other than ListView. A list view found there
            // is disposed before the content is dropped.
            if (this.dropDownPresenter != null)
            {
                if (this.dropDownPresenter.Content != null)
                {
                    var listView = this.dropDownPresenter.Content as SfListView;
                    if (listView != null)
                    {
                        listView.Dispose();
                    }
                    this.dropDownPresenter.Content = null;
                }

                this.dropDownPresenter = null;
            }
        }

        #endregion

        #region Dependency Property Changed

        private static void OnTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as DropDownListBase)!.UpdateText();
        }

        private static void OnTextBoxStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as DropDownListBase)!.UpdateTextBoxStyle();
        }

        private static void OnHeaderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as DropDownListBase)!.UpdateHeaderPresenterState();
        }

        private static void OnPlaceholderTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            DropDownListBase dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null && dropDownListBase.TokenEditTextBox != null)
                dropDownListBase.TokenEditTextBox.PlaceholderText = dropDownListBase.PlaceholderText;
        }

        private static void OnDisplayMemberPathChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            DropDownListBase? dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null && dropDownListBase.DropDownListHost != null)
            {
                dropDownListBase.DropDownListHost.DisplayMemberPath = dropDownListBase.DisplayMemberPath;
                // DisplayMemberPath affects tokens and box text only while TextMemberPath is
                // empty, because TextMemberPath overrides it.
                if (string.IsNullOrEmpty(dropDownListBase.TextMemberPath))
                {
                    dropDownListBase.UpdateTokenContainerDisplayMember();
                    dropDownListBase.UpdateSelectedItemText();
                }
            }
        }

        private static void OnTextMemberPathChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            DropDownListBase? dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null && dropDownListBase.DropDownListHost != null)
            {
                dropDownListBase.UpdateTokenContainerDisplayMember();
                dropDownListBase.UpdateSelectedItemText();
            }
        }

        private static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            DropDownListBase? dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null)
            {
                dropDownListBase.ItemsSourceChanged(sender, args);
                if (dropDownListBase.DropDownListHost != null)
                {
                    dropDownListBase.UpdateTokenContainerDisplayMember();
                    if (dropDownListBase.DropDownListHost.ItemsSource != dropDownListBase.ItemsSource)
                    {
                        dropDownListBase.DropDownListHost.ItemsSource = dropDownListBase.ItemsSource;
                    }

                    // Changing ItemsSource always drops the selection. An item from the old list
                    // would not belong to the new one.
                    dropDownListBase.SelectedItem = null;
                    dropDownListBase.DropDownListHost.SelectedItem = null;
                }
            }
        }

        private static void OnItemTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            DropDownListBase? dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null && dropDownListBase.DropDownListHost != null)
            {
                dropDownListBase.DropDownListHost.ItemTemplate = dropDownListBase.ItemTemplate;
                dropDownListBase.DropDownListHost.ItemTemplateSelector = dropDownListBase.ItemTemplateSelector;
            }
        }

        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            DropDownListBase? dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null && dropDownListBase.DropDownListHost != null)
            {
                // SelectedItem, including null, is pushed to the host so clearing it also
                // clears the host's selection.
                if (dropDownListBase.DropDownListHost.SelectedItem != dropDownListBase.SelectedItem)
                    dropDownListBase.DropDownListHost.SelectedItem = dropDownListBase.SelectedItem;

                dropDownListBase.UpdateValueOnSelectedItemChanged(args);
            }
        }

        internal void UpdateValueOnSelectedItemChanging(ComboBoxSelectionChangingEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            this.InvokeSelectionChangingEvent(args);
        }

        internal void UpdateValueOnSelectedItemChanged(DependencyPropertyChangedEventArgs? args)
        {
            var addedItems = new List<object>();
            var removedItems = new List<object>();

            // The removed items are the previous contents of SelectedItems when there are any.
            // Otherwise they are the old SelectedItem. A single-item change therefore also empties
            // SelectedItems.
            if (this.SelectedItems != null && this.SelectedItems.Any())
            {
                foreach (var selectedItem in this.SelectedItems)
                {
                    removedItems.Add(selectedItem);
                }

                this.SelectedItems.Clear();
            }
            else
            {
                if (args?.OldValue != null)
                {
                    removedItems.Add(args.OldValue);
                }
            }

            if (args?.NewValue != null)
            {
                addedItems.Add(args.NewValue);
            }

            // This flag makes OnSelectedValueChanged skip its host sync while SelectedValue is
            // adjusted here, which avoids a feedback loop.
            this.IsSelectionUpdatedInternally = true;
            if (this.DropDownListHost?.Items != null)
            {
                // An item that is not in the list has no value under a SelectedValuePath, so
                // SelectedValue becomes null. Without a path the item itself serves as the value.
                if (this.SelectedItem != null && !this.DropDownListHost.Items.Contains(this.SelectedItem))
                {
                    this.SelectedValue = string.IsNullOrEmpty(this.SelectedValuePath) ? this.SelectedItem : null;
                }
                else if (this.DropDownListHost.SelectedValue != this.SelectedValue)
                {
                    this.SelectedValue = this.DropDownListHost.SelectedValue;
                }
            }

            this.UpdateSelectedIndex(false);
            this.IsSelectionUpdatedInternally = false;
            // The text is refreshed before the changed event, so handlers see the new text.
            this.UpdateSelectedItemText();
            this.InvokeSelectionChangedEvent(removedItems, addedItems);
        }

        #endregion

        #region Abstract Methods
        internal abstract void UpdateSelectedItemText();

        internal abstract object[] InvokeInputSubmittedEvent();

        internal abstract void UpdateHighlightedItem(string searchText, string previousSearchText);

        internal abstract void InvokeSelectionChangedEvent(List<object> removedItems, List<object> addedItems);

        internal abstract void InvokeSelectionChangingEvent(ComboBoxSelectionChangingEventArgs args);

        #endregion

        #region Virtual Methods

        internal virtual void UpdateSelectedIndex(bool canUpdateDropDownIndex)
        {
        }

        internal virtual void ItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
        }

        internal virtual string GetMemberValue(object item)
        {
            if (item == null)
            {
                return string.Empty;
            }

            // Plain strings, and items from a control with no ItemsSource, are displayed by
            // ToString. Member paths are then not consulted.
            if (item is string || this.ItemsSource == null)
            {
                return item.ToString();
            }

            string memberValue = item.ToString();
            // TextMemberPath takes precedence over DisplayMemberPath for the text shown and
            // matched.
            string memberPath = !string.IsNullOrEmpty(this.TextMemberPath) ? this.TextMemberPath : this.DisplayMemberPath;

            if (!string.IsNullOrEmpty(memberPath))
            {
                // A path without a dot is a single runtime property lookup. A missing property or
                // a null value produces an empty string, not the item's ToString.
                if (!memberPath.Contains('.'))
                    memberValue = item.GetType()?.GetRuntimeProperty(memberPath)?.GetValue(item)?.ToString();
                else memberValue = this.GetNestedPropertyValue(memberPath, item);
            }

            return memberValue != null ? memberValue.ToString() : string.Empty;
        }

        /// <summary>
        /// Only the first two segments of a dotted path are read. For example, "Address.City.Name"
        /// reads Address.City. A null at any step, or an empty value, gives an empty string.
        /// </summary>
        private string GetNestedPropertyValue(string selectionMemberPath, object item)
        {
            string[] paths = selectionMemberPath.Split('.');

            if (paths.Count() == 0)
                return string.Empty;

            string memberValue = string.Empty;
            var mainPropertyValue = item?.GetType()?.GetProperty(paths[0])?.GetValue(item, null);

            if (paths.Count() > 1)
                memberValue = mainPropertyValue?.GetType()?.GetProperty(paths[1])?.GetValue(mainPropertyValue, null)?.ToString();

            if (!string.IsNullOrEmpty(memberValue))
                return memberValue;

            return string.Empty;
        }

        internal object GetValidItem(string text)
        {
            // The typed text is normalized the same way as item text, so "Cafe" finds "Café" when
            // diacritics are ignored.
            text = this.GetUndiacriticsString(text);
            var selectionMemberPath = !string.IsNullOrEmpty(this.TextMemberPath) ? this.TextMemberPath : this.DisplayMemberPath;
            // The match is exact, case-insensitive under the current culture, and
            // diacritic-stripped on both sides when IgnoreDiacritic is set. Leading spaces are
            // trimmed from item text only. Null items are skipped, duplicates resolve to the first
            // match, and a null host or item list yields null.
            return this.DropDownListHost?.Items?.Cast<object>().Where(item => item != null).Select(item => new { item = item, filterItem = GetStringFromMemberPath(item, selectionMemberPath) }).Where(a => a.filterItem.Equals(text, StringComparison.CurrentCultureIgnoreCase)).Select(a => a.item).FirstOrDefault();
        }

        /// <summary>
        /// This mirrors GetMemberValue but takes the path from the caller and returns text trimmed
        /// at the start and diacritic-normalized, ready for comparison rather than display.
        /// </summary>
        internal virtual string GetStringFromMemberPath(object item, string path)
        {
            if (item == null)
            {
                return string.Empty;
            }

            string memberValue = item.ToString();

            // Strings, items from a control with no ItemsSource, and an empty path all fall back
            // to the item's ToString.
            if (!(item is string) && this.ItemsSource != null && !string.IsNullOrEmpty(path))
            {
                if (!path.Contains('.'))
                    memberValue = item.GetType()?.GetRuntimeProperty(path)?.GetValue(item)?.ToString();
                else memberValue = this.GetNestedPropertyValue(path, item);
            }

            if (memberValue == null)
            {
                return string.Empty;
            }

            return GetUndiacriticsString(memberValue.TrimStart());
        }

        internal string GetUndiacriticsString(string text)
        {
            if (this.IgnoreDiacritic)
            {
                // FormD splits accented letters into a base letter plus combining marks. The marks
                // (NonSpacingMark) are dropped and the rest recomposed with FormC. For example,
                // "Crème" becomes "Creme".
                return string.Concat((text?.Normalize(NormalizationForm.FormD).Where((charc) => CharUnicodeInfo.GetUnicodeCategory(charc) != UnicodeCategory.NonSpacingMark)))
                       .Normalize(NormalizationForm.FormC);
            }

            // With IgnoreDiacritic false the text is returned unchanged, including null.
            return text;
        }

        internal virtual void HookEvents()
        {
            // Unhooking first keeps a handler from being attached twice when the template is
            // applied again.
            UnhookEvents();
            IsEnabledChanged += OnEnabledChanged;
            SizeChanged += OnSizeChanged;

            if (this.EditTextBox != null)
            {
                EditTextBox.TextChanging += OnTextBoxTextChanging;
                EditTextBox.TextChanged += OnTextBoxTextChanged;
                EditTextBox.ContextMenuOpening += OnTextBoxContextMenuOpening;
            }

            if (this.DropdownPopupGrid != null)
            {
                DropdownPopupGrid.Loaded += OnPopupGridLoaded;
                DropdownPopupGrid.SizeChanged += OnPopupGridSizeChanged;
                DropdownPopupGrid.LostFocus += OnPopupElementLostFocus;
            }
        }

        internal virtual void UnhookEvents()
        {
            IsEnabledChanged -= OnEnabledChanged;
            SizeChanged -= OnSizeChanged;

            if (this.EditTextBox != null)
            {
                EditTextBox.TextChanging -= OnTextBoxTextChanging;
                EditTextBox.TextChanged -= OnTextBoxTextChanged;
                EditTextBox.ContextMenuOpening -= OnTextBoxContextMenuOpening;
            }

            if (this.DropdownPopupGrid != null)
            {
                DropdownPopupGrid.Loaded -= OnPopupGridLoaded;
                DropdownPopupGrid.SizeChanged -= OnPopupGridSizeChanged;
                DropdownPopupGrid.LostFocus -= OnPopupElementLostFocus;
            }
        }

        private ComboBoxSelectionChangingEventArgs GetSelectionChangingEventArgs(bool selectionvalue)
        {
            return new ComboBoxSelectionChangingEventArgs
            {
                AddedItems = this.SelectedItem == null ? new List<object>() : new List<object>() { this.SelectedItem },
                RemovedItems = this.DropDownListHost?.SelectedItem == null ? new List<object>() : new List<object>() { this.DropDownListHost.SelectedItem },
                AllowDetachedSelection = selectionvalue,
            };
        }

        private void SetSelectedItem(object item)
        {
            // Added and removed items are the item being committed and the current SelectedItem,
            // taken before the assignment happens.
            var args = GetSelectionChangingEventArgs(true);
            args.AddedItems = item == null ? new List<object>() : new List<object>() { item };
            args.RemovedItems = this.SelectedItem == null ? new List<object>() : new List<object>() { this.SelectedItem };
            OnSelectedItemChanging(this, args);
            // Handlers of the changing event can cancel, or clear AllowDetachedSelection, to keep
            // SelectedItem unchanged.
            if (args.AllowDetachedSelection && !args.Cancel)
            {
                this.SelectedItem = item;
            }
        }

        internal virtual void InitializeValues()
        {
            UpdateTokenContainerDisplayMember();
            if (DropDownListHost != null)
            {
                // Assigning the same value is skipped so the host does not re-resolve its
                // selection needlessly.
                if (DropDownListHost.SelectedValuePath != SelectedValuePath)
                    DropDownListHost.SelectedValuePath = SelectedValuePath;
                DropDownListHost.DisplayMemberPath = DisplayMemberPath;
                DropDownListHost.ItemTemplate = ItemTemplate;
                DropDownListHost.ItemTemplateSelector = ItemTemplateSelector;
                // ItemsSource is assigned after the paths and templates, so the host builds items
                // with the final display settings.
                DropDownListHost.ItemsSource = ItemsSource;

                if (IsSingleSelectionMode)
                {
                    // SelectedValue is pushed before SelectedItem, so an explicit SelectedItem
                    // wins when both are set.
                    if (SelectedValue != null)
                    {
                        DropDownListHost.SelectedValue = SelectedValue;
                    }

                    UpdateSelectedIndex(true);

                    if (SelectedItem != null)
                    {
                        DropDownListHost.SelectedItem = SelectedItem;
                    }

                    var cancelArgs = false;
                    var canAllowDetachedSelection = false;

                    // Changing arguments for the initial sync are built and raised once, on the
                    // first template application. Later OnApplyTemplate calls reuse the cached
                    // outcome instead of raising the event again.
                    if (_cachedArgs == null)
                    {
                        var args = GetSelectionChangingEventArgs(false);
                        _cachedArgs = args;
                        OnSelectedItemChanging(this, args);
                        canAllowDetachedSelection = args.AllowDetachedSelection;
                        cancelArgs = args.Cancel;
                    }
                    else
                    {
                        cancelArgs = _cachedArgs.Cancel;
                        canAllowDetachedSelection = _cachedArgs.AllowDetachedSelection;
                    }

                    // The control adopts the host's resolved selection and value only when no
                    // handler cancelled and detached selection was not allowed. Otherwise the
                    // values the user set are kept even if the host could not resolve them.
                    if (!canAllowDetachedSelection && !cancelArgs)
                    {
                        if (this.SelectedItem != DropDownListHost.SelectedItem)
                        {
                            this.SelectedItem = DropDownListHost.SelectedItem;
                        }

                        if (this.SelectedValue != DropDownListHost.SelectedValue)
                        {
                            this.SelectedValue = DropDownListHost.SelectedValue;
                        }
                    }
                }
            }

            UpdateHeaderPresenterState();
            UpdateVisualState();
            UpdateText();
            UpdateTextBoxStyle();
        }

        private static void OnSelectedItemChanging(DependencyObject sender, ComboBoxSelectionChangingEventArgs args)
        {
            var dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null && dropDownListBase.DropDownListHost != null)
            {
                dropDownListBase.UpdateValueOnSelectedItemChanging(args);
            }
        }

        internal virtual bool IsKeyboardFocusWithInControl()
        {
            // When EditTextBox is null, the conditional access yields null, which is not
            // Unfocused, so this check reports focus as inside.
            if (FocusState != FocusState.Unfocused || this.EditTextBox?.FocusState != FocusState.Unfocused)
            {
                return true;
            }
            // In token mode focus can rest on a token or its text box, so the focused element's
            // ancestors are searched for the container.
            if (this.TokenContainer != null && this.TokenContainer.Visibility == Visibility.Visible)
            {
                var focusedElement = Microsoft.UI.Xaml.Input.FocusManager.GetFocusedElement(this.XamlRoot) as DependencyObject;
                if (focusedElement != null && Syncfusion.UI.Xaml.Core.VisualTree.FindAscendants(focusedElement).Contains(this.TokenContainer))
                {                    
                        return true;                    
                }
            }

            return false;
        }

        internal void UpdateEditTextFromSelectedItem()
        {
            if (EditTextBox == null)
                return;
            // While the user is typing inside the control, the box is not overwritten. Only
            // submittedText follows the typed text.
            if (!(this.IsFiltering && this.IsKeyboardFocusWithInControl()))
            {
                // submittedText always holds the committed display text of SelectedItem, or is
                // empty when nothing is selected. Other paths compare against it to tell typing
                // from committed text.
                this.submittedText = SelectedItem == null ? string.Empty : this.GetMemberValue(SelectedItem);

                // The text is written back when it differs, or whenever focus is outside, so an
                // unfocused control always shows the committed text selected in full.
                if (this.EditTextBox.Text != this.submittedText || !this.IsKeyboardFocusWithInControl())
                {
                    this.Text = this.EditTextBox.Text = this.submittedText;
                    this.EditTextBox.SelectAll();
                }
            }
            else if (this.EditTextBox.Text != this.submittedText)
            {
                this.submittedText = this.EditTextBox.Text;
            }
        }

        internal void AppendSuggestedText(object firstFilterItem, string searchText)
        {
            var selectionMemberPath = !string.IsNullOrEmpty(this.TextMemberPath) ? this.TextMemberPath : this.DisplayMemberPath;
            var filterItem = firstFilterItem != null ? this.GetStringFromMemberPath(firstFilterItem, selectionMemberPath) : string.Empty;
            searchText = this.GetUndiacriticsString(searchText);
            // Text is appended only when the first filtered item starts with what was typed. A
            // Contains-style match elsewhere in the text leaves the box untouched.
            if (!filterItem.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase))
                return;

            // Multi-selection token mode edits the token text box. Every other mode edits the main
            // edit box.
            TextBox? textBox = this.IsEditableMode && !this.IsSingleSelectionMode && this.IsTokenMode ? this.TokenEditTextBox : this.EditTextBox;

            if (textBox != null)
            {
                var initialLength = textBox.Text.Length;
                // The box takes the item's display text, not its normalized form, so accents and
                // casing come from the item.
                textBox.Text = this.GetMemberValue(firstFilterItem);

                if (textBox.Text != null)
                {
                    if (initialLength != textBox.Text.Length)
                    {
                        // The appended tail is selected so the next keystroke replaces the
                        // suggestion. For example, typing "mic" against "Microsoft" leaves
                        // "Microsoft" with characters from index 3 selected.
                        textBox.Select(initialLength, textBox.Text.Length);
                    }
                    else
                    {
                        // When the suggestion adds nothing, the caret goes to the end instead of
                        // selecting.
                        textBox.SelectionStart = textBox.Text.Length;
                    }
                }
            }
        }

        internal string GetSelectedItemsText(string delimiterText)
        {
            // The last item gets no delimiter. The others get the delimiter and a space, so
            // ["A","B","C"] with "," gives "A, B, C". Comparison is by reference, so an earlier
            // duplicate of the last item also gets no delimiter.
            var recentItem = this.SelectedItems != null && this.SelectedItems.Any() ? this.SelectedItems[this.SelectedItems.Count - 1] : null;
            var builderText = new StringBuilder();

            if (this.SelectedItems != null)
            {
                foreach (var item in this.SelectedItems)
                {
                    if (recentItem == item)
                    {
                        builderText.Append(this.GetMemberValue(item));
                    }
                    else
                    {
                        builderText.Append(this.GetMemberValue(item));
                        builderText.Append(delimiterText);
                        builderText.Append(" ");
                    }
                }
            }

            return builderText.ToString();
        }

        internal void UpdateSelectedItems(IList<object> addedItems, IList<object> removedItems)
        {
            // Duplicates are ignored on add and absent items on remove. Nothing is raised when
            // both lists are empty.
            if (addedItems.Any() || removedItems.Any())
            {
                foreach (var item in addedItems)
                {
                    if (this.SelectedItems != null && !this.SelectedItems.Contains(item))
                    {
                        this.SelectedItems.Add(item);
                    }
                }

                foreach (var item in removedItems)
                {
                    if (this.SelectedItems != null && this.SelectedItems.Contains(item))
                    {
                        this.SelectedItems.Remove(item);
                    }
                }
                if (this.TokenEditTextBox != null && this.IsTokenMode && this.IsEditableMode)
                {
                    this.TokenEditTextBox.Text = string.Empty;
                }

                // The changing event here is raised after the collection has already changed, so
                // it reports but cannot prevent the change.
                var args = this.GetSelectionChangingEventArgs(true);
                this.InvokeSelectionChangingEvent(args);

                this.InvokeSelectionChangedEvent(removedItems.ToList(), addedItems.ToList());
            }
        }

        private void UpdateSelectedItemFromText()
        {
            if (this.EditTextBox != null)
            {
                // Nothing is resolved if the text is unchanged since the last commit, or if focus
                // has moved away while the popup is still open.
                if (this.EditTextBox.Text == this.submittedText || (!IsKeyboardFocusWithInControl() && this.IsDropDownOpen))
                {
                    return;
                }
            }

            this.Text = this.EditTextBox?.Text;

            object item = null;
            if (this.EditTextBox != null)
            {
                if (this.IsTextWithSelectionAppendMode)
                {
                    item = this.GetValidItem(this.EditTextBox.Text);
                }
                else if (singleSelectionSuggestionTextBlock != null)
                {
                    // In non-append modes the suggestion text block holds the completion. Moving
                    // it into the box commits the suggestion before matching, and it is then
                    // cleared.
                    EditTextBox.Text = singleSelectionSuggestionTextBlock.Text;
                    singleSelectionSuggestionTextBlock.Text = string.Empty;

                    item = GetValidItem(EditTextBox.Text);
                }
            }

            if (item != null)
            {
                this.SetSelectedItem(item);
            }
            else if (this.EditTextBox != null && string.IsNullOrEmpty(this.EditTextBox.Text) && this.CanAcceptNullValue)
            {
                this.SelectedItem = null;
                this.UpdateSelectedIndex(false);
            }
            else
            {
                // The derived event returns [cancel flag, replacement data]. A null result counts
                // as not cancelled with no data.
                var invokeResult = this.InvokeInputSubmittedEvent();
                var isCancel = false;
                object data = null;
                if (invokeResult != null)
                {
                    isCancel = (bool)invokeResult[0];
                    data = invokeResult[1];
                }

                // A cancelled submission, or an empty text with a committed value present, reverts
                // the box to the last committed text instead of selecting anything.
                if (this.EditTextBox != null && ((isCancel || (string.IsNullOrEmpty(Text) && this.submittedText != null))))
                {
                    this.EditTextBox.Text = this.submittedText;
                    this.EditTextBox.SelectAll();
                    return;
                }
                else
                {
                    // With no replacement data, the raw text itself becomes the selected item.
                    // submittedText follows whichever one was chosen.
                    this.SetSelectedItem(data ?? this.Text);
                    this.submittedText = data != null ? this.GetMemberValue(data) : this.Text;
                }
            }

            // When the drop-down is closed and the whole text is selected, the selection collapses
            // to a caret at the end.
            if (!(this.IsDropDownOpen) && this.EditTextBox != null && this.EditTextBox.SelectionLength == this.EditTextBox.Text.Length)
            {
                this.EditTextBox.SelectionStart = this.EditTextBox.Text.Length;
            }
        }

        private void UpdateText()
        {
            // The main edit box takes priority. The token box is used only when the edit box is
            // not visible.
            if (this.EditTextBox != null && this.EditTextBox.Visibility == Visibility.Visible && this.EditTextBox.Text != this.Text)
            {
                this.EditTextBox.Text = this.Text;
            }
            else if (this.TokenEditTextBox != null && this.TokenContainer != null && this.TokenContainer.Visibility == Visibility.Visible && this.TokenEditTextBox.Text != this.Text)
            {
                this.TokenEditTextBox.Text = this.Text;
            }
        }

        private void UpdateTextBoxStyle()
        {
            if (this.TokenEditTextBox != null && this.TextBoxStyle != null && this.TokenEditTextBox.Style != this.TextBoxStyle)
                this.TokenEditTextBox.Style = TextBoxStyle;
        }

        internal void HandleHomeEndKey(KeyRoutedEventArgs e, IList<object> itemsCollection)
        {
            if (itemsCollection != null && this.DropDownListHost != null && itemsCollection.Any())
            {
                // Home moves to index 0 and End to Count-1. An empty or null collection leaves the
                // key unhandled.
                this.DropDownListHost.SelectedIndex = e.Key == VirtualKey.Home ? 0 : (itemsCollection.Count - 1);

                // With the drop-down closed the move commits at once. While it is open, only the
                // text previews the item until Enter.
                if (!this.IsDropDownOpen)
                {
                    this.SelectedItem = this.DropDownListHost.SelectedItem;
                }
                else if (this.IsSingleSelectionMode && this.EditTextBox != null)
                {
                    this.EditTextBox.Text = this.GetMemberValue(this.DropDownListHost.SelectedItem);
                    this.EditTextBox.SelectAll();
                }
                else if (this.IsTokenMode && this.TokenEditTextBox != null)
                {
                    this.TokenEditTextBox.Text = this.GetMemberValue(this.DropDownListHost.SelectedItem);
                    this.TokenEditTextBox.SelectAll();
                }

                this.DropDownListHost.ScrollIntoView(this.DropDownListHost.SelectedItem);
                e.Handled = true;
            }
        }

        internal void HandleEscapeKey()
        {
            if (this.IsEditableMode)
            {
                // Escape discards typed but unsubmitted text by restoring the selected item's
                // text. In token mode it clears the pending token text.
                if (this.IsSingleSelectionMode && this.EditTextBox != null && this.submittedText != this.EditTextBox.Text)
                {
                    this.UpdateSelectedItemText();
                }
                else if (this.TokenEditTextBox != null && !this.IsSingleSelectionMode && this.IsTokenMode)
                {
                    this.TokenEditTextBox.Text = string.Empty;
                }
            }

            this.IsDropDownOpen = false;
        }

        internal void HandleEnterKey(bool isTextSearchEnabled)
        {
            if (this.IsEditableMode && this.IsSingleSelectionMode)
            {
                // Enter on an open list commits the host's highlighted item if it differs. If it
                // is already selected, the text is re-rendered or resolved, depending on text
                // search.
                if (this.IsDropDownOpen && this.DropDownListHost != null && this.DropDownListHost.SelectedItem != null)
                {
                    if (this.SelectedItem != this.DropDownListHost.SelectedItem)
                    {
                        this.SetSelectedItem(this.DropDownListHost.SelectedItem);
                    }
                    else if (isTextSearchEnabled)
                    {
                        this.UpdateSelectedItemText();
                    }
                    else
                    {
                        this.UpdateSelectedItemFromText();
                    }
                }
                else
                {
                    this.UpdateSelectedItemFromText();
                }

                // The text is selected in full before the drop-down closes.
                if (this.IsDropDownOpen && this.EditTextBox != null)
                {
                    this.EditTextBox.SelectAll();
                }

                this.IsDropDownOpen = false;
            }
            else if (!this.IsSingleSelectionMode && this.IsTokenMode && this.IsEditableMode)
            {
                // Filtering is off while the pending text is turned into a token, so clearing the
                // token box does not start a filter pass. It is back on for the next typing.
                this.IsFiltering = false;
                this.UpdateSelectedItemsFromText(true);
                this.TokenContainerFocus(FocusState.Keyboard);

                if (this.IsDropDownOpen)
                {
                    this.IsDropDownOpen = false;
                }
                this.IsFiltering = true;
            }
        }

        internal virtual void OpenDropDown()
        {
            if (this.DropdownPopupGrid == null)
                return;

            this.DropdownPopupGrid.RequestedTheme = this.ActualTheme;

            // A non-editable single-selection popup is 2 wider than the control. All other modes
            // match the control width exactly.
            this.DropdownPopupGrid.MinWidth = !this.IsEditableMode && this.IsSingleSelectionMode ? this.ActualWidth + 2 : this.ActualWidth;
            // With no MaxDropDownHeight (NaN), the popup gets 280 plus the presenter's vertical
            // margins. For example, margins of 4 and 4 give 288. Any explicit value is used as is.
            if (this.dropDownPresenter != null)
                this.DropdownPopupGrid.MaxHeight = double.IsNaN(this.MaxDropDownHeight) ? DropDownOpenedHeight + this.dropDownPresenter.Margin.Top + this.dropDownPresenter.Margin.Bottom : this.MaxDropDownHeight;
        }

        internal virtual void CloseDropDown()
        {
            if (this.DropdownPopupGrid == null)
                return;
            // On close the grid is shrunk to 32 and laid out immediately. OpenDropDown then always
            // grows it from a known small height.
            this.DropdownPopupGrid.MaxHeight = DropDownClosedHeight;
            DropdownPopupGrid.UpdateLayout();
            // Escape or F4 being held means the popup is closing by keyboard. Only in that case is
            // the restored text selected in full.
            var isSelectionChanged = DateTimeHandler.GetVirtualKeyStates(VirtualKey.Escape).HasFlag(CoreVirtualKeyStates.Down)
                                        || DateTimeHandler.GetVirtualKeyStates(VirtualKey.F4).HasFlag(CoreVirtualKeyStates.Down);
            // This applies only to single-selection editable mode, and only when not mid-filter.
            // Closing discards unsubmitted typing by putting the last submitted text back.
            if (this.EditTextBox != null && !this.IsFiltering && this.IsSingleSelectionMode && this.IsEditableMode && this.submittedText != this.EditTextBox.Text)
            {
                this.EditTextBox.Text = this.submittedText;
                if (isSelectionChanged)
                    this.EditTextBox.SelectAll();
            }
        }

        internal virtual void UpdateSelectionOnItemPointerClick(ListViewItem item)
        {
            if (this.IsSingleSelectionMode && this.DropDownListHost != null)
            {
                // In single selection a click commits the host's selection through the changing
                // event. Multi-selection relies on the host's own selection.
                this.SetSelectedItem(this.DropDownListHost.SelectedItem);
            }

            this.IsDropDownOpen = false;

            if (this.IsSingleSelectionMode)
            {
                if (this.IsEditableMode && this.EditTextBox != null)
                {
                    this.EditTextBox.SelectAll();
                }
                this.Focus(FocusState.Pointer);
            }
            else if (this.TokenEditTextBox != null)
            {
                // The pending token text is cleared after a pick, and focus moves to the last
                // token, the editable one.
                this.TokenEditTextBox.Text = null!;
                this.TokenContainerFocus(FocusState.Pointer);
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.IsDropDownOpen)
            {
                this.UpdatePopupPosition();
            }
        }

        private void OnPopupGridLoaded(object sender, RoutedEventArgs e)
        {
            this.UpdatePopupPosition();
        }

        private void OnPopupGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.IsDropDownOpen)
            {
                // While the drop-down is open, MinWidth only grows. The popup does not shrink back
                // as wider items scroll out of view.
                if (this.DropdownPopupGrid != null && this.DropdownPopupGrid.ActualWidth > this.DropdownPopupGrid.MinWidth)
                {
                    this.DropdownPopupGrid.MinWidth = this.DropdownPopupGrid.ActualWidth;
                }
                this.UpdatePopupPosition();
            }
        }

        private void OnPopupElementLostFocus(object sender, RoutedEventArgs e)
        {
            this.ClosePopup();
        }

        private void UpdatePopupPosition()
        {
            // Positioning works in window coordinates. The border's top-left corner is transformed
            // to the root, and the window size bounds the popup.
            Size size = this.XamlRoot.Size;
            var pt = borderElement.TransformToVisual(null).TransformPoint(new Point(0, 0));
            // The header sits inside the control, so its height plus the 4-unit gap is subtracted
            // from the anchor rect. For example, with ActualHeight 56 and a 20-high header, the
            // offset is 24 and the rect height is 32, which is the border area only.
            double dropDownOffset = (this.headerPresenter != null && this.headerPresenter.Visibility == Visibility.Visible) ? this.headerPresenter.ActualHeight + HeaderPresenterBelowMargin : 0;
            Rect rect = new Rect(pt.X, pt.Y, this.ActualWidth, dropDownOffset > 0 ? this.ActualHeight - dropDownOffset : this.ActualHeight);

            // The popup is clamped to the window height before placement. UpdateLayout runs so
            // that ActualHeight below already reflects the clamp.
            if (this.DropdownPopupGrid != null && this.DropdownPopupGrid.MaxHeight > size.Height) 
            {
                this.DropdownPopupGrid.MaxHeight = size.Height;
                this.DropdownPopupGrid.UpdateLayout();
            }

            if (this.DropdownPopup != null)
            {
                if (this.DropdownPopupGrid != null && (size.Height - rect.Bottom < this.DropdownPopupGrid.ActualHeight - rect.Height && rect.Y >= this.DropdownPopupGrid.ActualHeight))
                {
                    // The drop-down opens upward only when both conditions hold: the space below
                    // the box is less than the popup's extra height, and the space above is at
                    // least the popup's full height. For example, with a window height of 600, a
                    // box rect of Y=468 and Bottom=500 (height 32) and a popup of 280, the space
                    // below is 100, which is less than 248, and 468 is at least 280, so the popup
                    // goes up. The offset is -280 for editable or multi-selection modes. For
                    // non-editable single selection it is -280 plus the border height, because
                    // that popup is anchored differently.
                    double offset = (this.IsEditableMode || !this.IsSingleSelectionMode) ? -(this.DropdownPopupGrid.ActualHeight) : -(this.DropdownPopupGrid.ActualHeight) + this.borderElement.ActualHeight;
                    this.DropdownPopup.VerticalOffset = offset;
                }
                else
                {
                    // Below the box, editable and multi-selection popups start one border height
                    // down. The non-editable single-selection popup overlaps the box slightly: by
                    // 4 when a header is shown, otherwise by 1.
                    double tempOffset = dropDownOffset > 0 ? -HeaderPresenterBelowMargin : -PopupMarginForNonEditableMode;
                    double offset = (this.IsEditableMode || !this.IsSingleSelectionMode) ? (this.borderElement.ActualHeight) : tempOffset;
                    this.DropdownPopup.VerticalOffset = offset;
                }
            }
        }

        private void ClosePopup()
        {
            try
            {
                if (this.IsKeyboardFocusWithInControl())
                {
                    return;
                }
                var focusedElement = Microsoft.UI.Xaml.Input.FocusManager.GetFocusedElement(this.XamlRoot) as DependencyObject;
                // The drop-down closes when nothing has focus or focus is outside the popup
                // content. Focus inside the popup keeps it open.
                if (focusedElement == null || (focusedElement != null && focusedElement != this.DropdownPopup?.Child && !(Syncfusion.UI.Xaml.Core.VisualTree.FindAscendants(focusedElement).Contains(this.DropdownPopup?.Child))))
                {
                    this.IsDropDownOpen = false;
                }
            }
            catch (InvalidCastException)
            {
                this.IsDropDownOpen = false;
            }
        }

        private void OnEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.UpdateVisualState();
        }

        private void UpdateVisualState()
        {
            VisualStateManager.GoToState(this, IsEnabled ? NormalState : DisabledState, true);
        }

        private void UpdateHeaderPresenterState()
        {
            if (headerPresenter != null)
            {
                // The header shows for a template, or for any non-null content other than an empty
                // string.
                bool hasHeaderContent = HeaderTemplate != null || Header != null && (!(Header is string) || !string.IsNullOrEmpty(Header.ToString()));
                headerPresenter.Visibility = hasHeaderContent ? Visibility.Visible : Visibility.Collapsed;
            }
        }   

        private void OnTextBoxTextChanging(TextBox sender, TextBoxTextChangingEventArgs e)
        {
            // Only typed changes made while focus is inside the control update the highlight.
            // enteredText keeps the raw typed text for the derived class.
            if (this.IsFiltering && IsKeyboardFocusWithInControl())
            {
                enteredText = (sender as TextBox).Text;
                this.UpdateHighlightedItem(enteredText, string.Empty);
            }

            // The flag is cleared after every change, so one keystroke drives at most one filter
            // pass.
            this.IsFiltering = false;
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            // Typing flows into Text. The equality check stops OnTextChanged from writing the same
            // value back.
            if (textBox != null && this.Text != textBox.Text)
            {
                this.Text = textBox.Text;
            }
        }

        private void OnTextBoxContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The text box's context menu is suppressed.
            e.Handled = true;
        }

        internal virtual TokenItem GetTokenItem(object item)
        {
            return null;
        }

        internal void TokenContainerFocus(FocusState focusState)
        {
            if (TokenEditTextBox != null && this.TokenContainer != null && this.IsEditableMode)
            {
                // The editable token is always the last item in the container.
                var listViewItem = this.TokenContainer.Items[this.TokenContainer.Items.Count - 1] as TokenItem;
                if (listViewItem != null)
                {
                    this.TokenContainer.ScrollIntoView(listViewItem);
                    listViewItem.Focus(focusState);
                }
            }
        }

        internal void UpdateTokenContainerSourceOnSelectedItemsChanged(List<object> removedItems, List<object> addedItems)
        {
            if (this.TokenContainer != null)
            {
                foreach (var item in addedItems)
                {
                    this.CreateTokenItem(item, false);
                }

                foreach (var item in removedItems)
                {
                    this.RemoveTokenItem(item);
                }
            }
        }

        internal void CreateTokenItem(object item, bool isEditableTokenItem)
        {
            var tokenItem = item;
            // Items are wrapped in a TokenItem only when there is no ItemsSource. With a source,
            // the data object itself becomes the token.
            if (!isEditableTokenItem && this.ItemsSource == null)
            {
                tokenItem = GetTokenItem(item);
            }

            if (ItemsSource != null)
            {
                this.UpdateTokenContainerItemsSource(item, tokenItem);
            }
            else
            {
                this.UpdateTokenContainerItems(item, tokenItem);
            }
        }

        internal void RemoveTokenItem(object item)
        {
            var removeObject = item;

            if (this.TokenContainer != null)
            {
                if (this.TokenContainer.ItemsSource == null)
                {
                    foreach (var items in this.TokenContainer.Items)
                    {
                        var tokenItem = items as TokenItem;

                        // Unbound tokens are matched by their DataContext. If several match, the
                        // last one found is removed.
                        if (tokenItem != null && tokenItem.DataContext.Equals(item))
                        {
                            removeObject = tokenItem;
                        }
                    }
                }

                if (removeObject != null)
                {
                    // A bound container must be changed through its inner collection, not through
                    // Items.
                    if (this.TokenContainer.ItemsSource != null && this.TokenContainer.InnerItemsSource != null)
                    {
                        this.TokenContainer.InnerItemsSource.Remove(removeObject);
                    }
                    else
                    {
                        this.TokenContainer.Items.Remove(removeObject);
                    }
                }
            }
        }

        internal void GetEditableTokenItem(TokenItem tokenItem)
        {
            this.TokenEditTextBox = Syncfusion.UI.Xaml.Core.VisualTree.FindDescendantByName(tokenItem, TokenTextBox) as TextBox;
            this.multiSelectionSuggestionTextBlock = Syncfusion.UI.Xaml.Core.VisualTree.FindDescendantByName(tokenItem, MultiSelectionSuggestionTextBlock) as TextBlock;
            if (this.TokenEditTextBox != null && this.multiSelectionSuggestionTextBlock != null && this.SelectedItems != null)
            {
                // With no selection the box uses the control's padding. Once tokens exist, a small
                // left inset replaces it.
                this.TokenEditTextBox.Padding = this.multiSelectionSuggestionTextBlock.Padding = this.SelectedItems.Count == 0 ? this.Padding : new Thickness(3, 0, 0, 0);
                this.TokenEditTextBox.PlaceholderText = this.PlaceholderText;
                this.TokenEditTextBox.PlaceholderForeground = this.PlaceholderForeground;

                UpdateTextBoxStyle();

                this.HookTokenTextBoxEvent();
            }
        }

        private void HookTokenTextBoxEvent()
        {
            // Re-hooking unsubscribes first, so calling this for the same box twice still leaves
            // one handler of each kind.
            this.UnHookTokenTextBoxEvent();

            if (this.TokenEditTextBox != null)
            {
                this.TokenEditTextBox.TextChanging += this.OnTextBoxTextChanging;
                this.TokenEditTextBox.TextChanged += this.OnTextBoxTextChanged;
                this.TokenEditTextBox.ContextMenuOpening += OnTextBoxContextMenuOpening;

            }
        }

        private void UnHookTokenTextBoxEvent()
        {
            if (this.TokenEditTextBox != null)
            {
                this.TokenEditTextBox.TextChanging -= this.OnTextBoxTextChanging;
                this.TokenEditTextBox.TextChanged -= this.OnTextBoxTextChanged;
                this.TokenEditTextBox.ContextMenuOpening -= OnTextBoxContextMenuOpening;
            }
        }

        private void UpdateTokenContainerDisplayMember()
        {
            // A token template or selector takes over display entirely, so the display path is set
            // only when neither is present.
            if (this.TokenContainer != null && this.TokenItemTemplate == null && this.TokenItemTemplateSelector == null)
            {
                this.TokenContainer.DisplayMemberPath = !string.IsNullOrEmpty(this.TextMemberPath) ? this.TextMemberPath : this.DisplayMemberPath;
            }
        }

        private void UpdateTokenContainerItemsSource(object item, object tokenItem)
        {
            if (this.TokenContainer != null && this.TokenContainer.ItemsSource == null)
            {
                // The container's bound collection is created lazily on the first token, and every
                // later token is added to it.
                this.TokenContainer.InnerItemsSource = new ObservableCollection<object>();
                this.TokenContainer.ItemsSource = this.TokenContainer.InnerItemsSource;
            }

            if (this.TokenContainer != null && this.TokenContainer.InnerItemsSource != null)
            {
                if (this.IsEditableMode && this.IsTokenMode)
                {
                    if (item != null && item is TokenItem && ((TokenItem)item).ShowEditableTextBox)
                    {
                        // The editable token is appended at the very end. Every other token goes
                        // just before the last item, so the editable box stays last. For example,
                        // with 3 items (2 tokens and the editor) a new token goes in at index 2.
                        this.TokenContainer.InnerItemsSource.Insert(this.TokenContainer.Items.Count > 0 ? this.TokenContainer.Items.Count : 0, tokenItem);
                    }
                    else
                    {
                        // An empty container takes the first token at index 0.
                        this.TokenContainer.InnerItemsSource.Insert(this.TokenContainer.Items.Count > 0 ? this.TokenContainer.Items.Count - 1 : 0, tokenItem);
                    }
                }
                else
                    this.TokenContainer.InnerItemsSource.Add(tokenItem);
            }
        }

        private void UpdateTokenContainerItems(object item, object tokenItem)
        {
            if (this.TokenContainer == null)
                return;

            // Direct Items cannot be edited while ItemsSource is bound, so any binding is dropped
            // first.
            if (this.TokenContainer.ItemsSource != null)
            {
                this.TokenContainer.InnerItemsSource = null;
                this.TokenContainer.ItemsSource = null;
            }

            if (this.IsEditableMode && this.IsTokenMode)
            {
                if (item != null && item is TokenItem && ((TokenItem)item).ShowEditableTextBox)
                {
                    this.TokenContainer.Items.Insert(this.TokenContainer.Items.Count > 0 ? this.TokenContainer.Items.Count : 0, tokenItem);
                }
                else
                {
                    this.TokenContainer.Items.Insert(this.TokenContainer.Items.Count > 0 ? this.TokenContainer.Items.Count - 1 : 0, tokenItem);
                }
            }
            else
                this.TokenContainer.Items.Add(tokenItem);
        }

        private void UpdateSelectedItemsFromText(bool considerValidItem)
        {
            if (this.TokenEditTextBox == null || string.IsNullOrEmpty(this.TokenEditTextBox.Text))
                return;

            // An open drop-down's highlighted item takes priority over the typed text.
            var item = this.IsDropDownOpen && this.DropDownHighlightItem != null ? this.DropDownHighlightItem : this.GetValidItem(this.TokenEditTextBox.Text);

            // Items already selected are not added twice. When considerValidItem is false, a match
            // adds nothing.
            if (item != null && this.SelectedItems != null && !this.SelectedItems.Contains(item) && considerValidItem)
            {
                this.SelectedItems.Add(item);
            }
            else if (item == null && !string.IsNullOrEmpty(this.TokenEditTextBox.Text) && this.submittedText != this.TokenEditTextBox.Text)
            {
                this.Text = this.TokenEditTextBox.Text;
                var invokeResult = this.InvokeInputSubmittedEvent();

                if (invokeResult != null)
                {
                    var isCancel = (bool)invokeResult[0];
                    var data = invokeResult[1];
                    if (!isCancel && data != null && this.SelectedItems != null)
                    {
                        this.SelectedItems.Add(data);
                    }
                }
            }
            // The pending text and its suggestion are always cleared afterward, whether or not
            // anything was added.
            this.TokenEditTextBox.Text = string.Empty;
            this.submittedText = string.Empty;

            if (this.multiSelectionSuggestionTextBlock != null)
            {
                this.multiSelectionSuggestionTextBlock.Text = string.Empty;
            }
        }

        private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.TokenEditTextBox != null && this.multiSelectionSuggestionTextBlock != null && this.SelectedItems != null)
            {
                // The same padding rule is reapplied on every selection change. Here the inset
                // also has a 0.5 bottom.
                this.TokenEditTextBox.Padding = this.multiSelectionSuggestionTextBlock.Padding = this.SelectedItems.Count == 0 ? this.Padding : new Thickness(3, 0, 0, 0.5);
            }

            // Internal updates and a missing host skip mirroring to avoid re-entry.
            if (this.IsSelectionUpdatedInternally || this.DropDownListHost == null)
            {
                return;
            }

            var addedItems = new List<object>();
            var removedItems = new List<object>();

            if (e.NewItems != null && this.DropDownListHost.Items != null && e.Action is NotifyCollectionChangedAction.Add && e.NewItems.Count > 0)
            {
                // Additions are mirrored into the host's selection only in Extended mode for items
                // in its list, at the same index when that index exists. Other items raise the
                // changed event directly.
                if (this.DropDownListHost.SelectionMode == ListViewSelectionMode.Extended && this.DropDownListHost.Items.Contains(e.NewItems[0]))
                {
                    if (this.DropDownListHost.SelectedItems.Count > e.NewStartingIndex)
                    {
                        this.DropDownListHost.SelectedItems.Insert(e.NewStartingIndex, e.NewItems[0]);
                    }
                    else
                    {
                        this.DropDownListHost.SelectedItems.Add(e.NewItems[0]);
                    }
                }
                else
                {
                    addedItems.Add(e.NewItems[0]);
                    this.InvokeSelectionChangedEvent(removedItems, addedItems);
                }
            }
            else if (e.OldItems != null && e.Action == NotifyCollectionChangedAction.Remove && e.OldItems.Count > 0)
            {
                if (this.DropDownListHost.Items != null && this.DropDownListHost.SelectionMode == ListViewSelectionMode.Extended && this.DropDownListHost.Items.Contains(e.OldItems[0]) && this.DropDownListHost.SelectedItems.Contains(e.OldItems[0]))
                {
                    // Removal goes by index when it is valid for the host's selection. Otherwise
                    // it goes by item.
                    if (e.OldStartingIndex != -1 && e.OldStartingIndex < this.DropDownListHost.SelectedItems.Count)
                    {
                        this.DropDownListHost.SelectedItems.RemoveAt(e.OldStartingIndex);
                    }
                    else
                    {
                        this.DropDownListHost.SelectedItems.Remove(e.OldItems[0]);
                    }
                }
                else
                {
                    removedItems.Add(e.OldItems[0]);
                    this.InvokeSelectionChangedEvent(removedItems, addedItems);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // This flag marks the host clear below as internal until the changed event and the
                // text refresh are done.
                this.IsDropDownSelectionUpdatedInternally = true;

                removedItems = this.DropDownListHost.SelectedItems.ToList();
                // On Reset, visible tokens count as the removed items in preference to the host's
                // selection.
                if (this.TokenContainer != null && this.TokenContainer.Visibility == Visibility.Visible && this.TokenContainer.Items.Any())
                {
                    removedItems = this.TokenContainer.Items.ToList();
                }

                if (removedItems.Any())
                {
                    var tokenItem = removedItems[removedItems.Count - 1] as TokenItem;
                    // The trailing editable token is not a selected item, so it is left out of the
                    // removed list.
                    if (tokenItem != null && tokenItem.ShowEditableTextBox)
                        removedItems.Remove(tokenItem);
                }

                if (this.DropDownListHost.SelectionMode == ListViewSelectionMode.Extended && this.DropDownListHost.SelectedItems.Any())
                {
                    this.DropDownListHost.SelectedItems.Clear();
                }

                this.InvokeSelectionChangedEvent(removedItems, addedItems);
                this.UpdateSelectedItemText();
                this.IsDropDownSelectionUpdatedInternally = false;
            }
        }

        private static void OnIsDropDownOpenChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null && dropDownListBase.DropdownPopup != null)
            {
                // Opening the drop-down pulls focus into the control when it is elsewhere, so
                // keyboard handling and the lost-focus close keep working.
                if (!dropDownListBase.IsKeyboardFocusWithInControl() && dropDownListBase.IsDropDownOpen)
                {
                    dropDownListBase.Focus(Microsoft.UI.Xaml.FocusState.Programmatic);
                }

                if (dropDownListBase.IsDropDownOpen)
                {
                    dropDownListBase.OpenDropDown();
                }
                else
                {
                    dropDownListBase.CloseDropDown();
                }

                // The popup opens or closes only after its size has been prepared by OpenDropDown
                // or CloseDropDown.
                dropDownListBase.DropdownPopup.IsOpen = dropDownListBase.IsDropDownOpen;
            }
        }

        private static void OnTokenItemTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as DropDownListBase)!.UpdateTokenContainerDisplayMember();
        }

        private static void OnSelectedValuePathChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            DropDownListBase? dropDownListBase = sender as DropDownListBase;
            if (dropDownListBase != null && dropDownListBase.DropDownListHost != null)
            {
                dropDownListBase.DropDownListHost.SelectedValuePath = dropDownListBase.SelectedValuePath;
                // After the value path changes, the host's re-resolved item becomes the control's
                // SelectedItem.
                if (dropDownListBase.DropDownListHost.SelectedItem != dropDownListBase.SelectedItem)
                    dropDownListBase.SelectedItem = dropDownListBase.DropDownListHost.SelectedItem;
            }
        }

        private static void OnSelectedValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            DropDownListBase? dropDownListBase = sender as DropDownListBase;
            // Changes made by UpdateValueOnSelectedItemChanged are ignored here.
            if (dropDownListBase != null && dropDownListBase.DropDownListHost != null && !dropDownListBase.IsSelectionUpdatedInternally)
            {
                // The host resolves a value to an item, and the control then takes that item. A
                // value matching nothing therefore clears SelectedItem.
                if (dropDownListBase.DropDownListHost.SelectedValue != dropDownListBase.SelectedValue)
                    dropDownListBase.DropDownListHost.SelectedValue = dropDownListBase.SelectedValue;

                if (dropDownListBase.DropDownListHost.SelectedItem != dropDownListBase.SelectedItem)
                    dropDownListBase.SelectedItem = dropDownListBase.DropDownListHost.SelectedItem;
            }
        }
     
        #endregion
    }
}
