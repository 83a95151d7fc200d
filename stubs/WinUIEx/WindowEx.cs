// Stands in for WinUIEx.WindowEx and WinUIEx.WindowExtensions (WinUIEx library): the members the timer window and BCS call.
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Graphics;

namespace WinUIEx;

/// <summary>The state of a window's presenter.</summary>
public enum WindowState { Normal, Minimized, Maximized }

/// <summary>A WinUI window, base of the windows declared as WindowEx in XAML.</summary>
public class WindowEx : Window
{
    /// <summary>Minimizes, maximizes or restores the window through its overlapped presenter.</summary>
    public WindowState WindowState
    {
        get => AppWindow.Presenter is OverlappedPresenter p
            ? p.State switch { OverlappedPresenterState.Minimized => WindowState.Minimized, OverlappedPresenterState.Maximized => WindowState.Maximized, _ => WindowState.Normal }
            : WindowState.Normal;
        set
        {
            if (AppWindow.Presenter is not OverlappedPresenter p)
                return;
            switch (value)
            {
                case WindowState.Minimized: p.Minimize(); break;
                case WindowState.Maximized: p.Maximize(); break;
                default: p.Restore(); break;
            }
        }
    }

    public double Width { get => AppWindow.Size.Width; set => AppWindow.Resize(new SizeInt32((int)value, AppWindow.Size.Height)); }

    public double Height { get => AppWindow.Size.Height; set => AppWindow.Resize(new SizeInt32(AppWindow.Size.Width, (int)value)); }
}

public static class WindowExtensions
{
    /// <summary>Puts the window in the presenter of the given kind (full screen, overlapped...).</summary>
    public static void SetWindowPresenter(this Window window, AppWindowPresenterKind kind) => window.AppWindow.SetPresenter(kind);

    /// <summary>Moves the window to the middle of the work area of its display.</summary>
    public static void CenterOnScreen(this Window window)
    {
        var area = DisplayArea.GetFromWindowId(window.AppWindow.Id, DisplayAreaFallback.Nearest).WorkArea;
        var size = window.AppWindow.Size;
        window.AppWindow.Move(new PointInt32(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2));
    }

    /// <summary>Sizes the window to the given width and height.</summary>
    public static void SetWindowSize(this Window window, double width, double height) => window.AppWindow.Resize(new SizeInt32((int)width, (int)height));

    /// <summary>Sets the window's icon from an .ico file (relative to the program's folder).</summary>
    public static void SetIcon(this Window window, string iconPath) => window.AppWindow.SetIcon(iconPath);

    /// <summary>Puts the window on top of the other windows.</summary>
    public static void BringToFront(this Window window) => window.AppWindow.MoveInZOrderAtTop();
}
