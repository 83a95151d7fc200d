
/*
 * A WinUI status-light control that turns its Status dependency property into an image path stored
 * in the IconSource dependency property. Changing Status runs OnStatusChanged, which writes the
 * matching path.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;


// To learn more about WinUI, the WinUI project structure,
// and more about our project templates, see: http://aka.ms/winui-project-info.

namespace BellaLin.BCS.UI.Controls
{
  /// <summary>
  /// A status indicator
  /// </summary>
  public sealed partial class LED : UserControl
  {
    private const string LEDStatus_Off = "/Images/StatusLEDs/circle_grey.png";
    private const string LEDStatus_Ready = "/Images/StatusLEDs/circle_green.png";
    private const string LEDStatus_Busy = "/Images/StatusLEDs/circle_yellow.png";
    private const string LEDStatus_Error = "/Images/StatusLEDs/circle_red.png";


    public enum LEDStatus { Off, Busy, Ready, Error }


    /// <summary>
    /// Defaults to Off. The change callback does not run for a default value, so IconSource's own
    /// default must be the same grey image.
    /// </summary>
    public static readonly DependencyProperty StatusProperty =
        DependencyProperty.Register(nameof(Status), typeof(LEDStatus), typeof(LED),
          new PropertyMetadata(LEDStatus.Off, OnStatusChanged));

    public static readonly DependencyProperty IconSourceProperty =
      DependencyProperty.Register(nameof(IconSource), typeof(string), typeof(LED),
        new PropertyMetadata(LEDStatus_Off));


    public LED()
    {
      this.InitializeComponent();
    }

    public LEDStatus Status
    {
      get { return (LEDStatus)GetValue(StatusProperty); }
      set { SetValue(StatusProperty, value); }
    }

    /// <summary>
    /// Example: setting Status to Busy runs this callback, which sets IconSource to the yellow
    /// image path.
    /// </summary>
    private static void OnStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      LED ledControl = (LED)d;
      LEDStatus oldValue = (LEDStatus)e.OldValue;
      LEDStatus newValue = (LEDStatus)e.NewValue;

      switch (newValue)
      {
        case LEDStatus.Off:
          ledControl.IconSource = LEDStatus_Off;
          break;
        case LEDStatus.Ready:
          ledControl.IconSource = LEDStatus_Ready;
          break;
        case LEDStatus.Busy:
          ledControl.IconSource = LEDStatus_Busy;
          break;
        case LEDStatus.Error:
          ledControl.IconSource = LEDStatus_Error;
          break;
        // An integer cast to LEDStatus that matches none of the four members, such as
        // (LEDStatus)7, falls back to the grey Off image.
        default:
          ledControl.IconSource = LEDStatus_Off;
          break;
      }
    }

    /// <summary>
    /// This property is publicly settable. Setting it directly can make the image disagree with
    /// Status until Status changes again.
    /// </summary>
    public string IconSource
    {
      get { return (string)GetValue(IconSourceProperty); }
      set { SetValue(IconSourceProperty, value); }
    }
  }
}
