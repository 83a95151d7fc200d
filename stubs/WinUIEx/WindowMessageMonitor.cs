// Stands in for WinUIEx.Messaging.WindowMessageMonitor (WinUIEx library): the window messages of a window, as the main
// program reads them (device change). On Windows it subclasses the window's procedure (comctl32); elsewhere no
// message arrives.
using System;
using System.Runtime.InteropServices;
using Microsoft.UI.Xaml;

namespace WinUIEx.Messaging;

/// <summary>A message sent to the window.</summary>
public readonly record struct Message(nint Hwnd, uint MessageId, nuint WParam, nint LParam);

public class WindowMessageEventArgs : EventArgs
{
    public WindowMessageEventArgs(Message message) => Message = message;

    public Message Message { get; }
}

/// <summary>Raises <see cref="WindowMessageReceived"/> for every message the window gets.</summary>
public sealed class WindowMessageMonitor : IDisposable
{
    private delegate nint SubclassProc(nint hWnd, uint uMsg, nuint wParam, nint lParam, nuint uIdSubclass, nuint dwRefData);

    [DllImport("comctl32.dll")]
    private static extern bool SetWindowSubclass(nint hWnd, SubclassProc pfnSubclass, nuint uIdSubclass, nuint dwRefData);

    [DllImport("comctl32.dll")]
    private static extern bool RemoveWindowSubclass(nint hWnd, SubclassProc pfnSubclass, nuint uIdSubclass);

    [DllImport("comctl32.dll")]
    private static extern nint DefSubclassProc(nint hWnd, uint uMsg, nuint wParam, nint lParam);

    private readonly nint _hwnd;
    private readonly SubclassProc _proc; // kept alive while subclassed
    private bool _subclassed;

    public WindowMessageMonitor(Window window) : this(WinRT.Interop.WindowNative.GetWindowHandle(window))
    {
    }

    public WindowMessageMonitor(nint hwnd)
    {
        _hwnd = hwnd;
        _proc = OnMessage;
    }

    private event EventHandler<WindowMessageEventArgs>? _windowMessageReceived;

    public event EventHandler<WindowMessageEventArgs> WindowMessageReceived
    {
        add
        {
            _windowMessageReceived += value;
            if (!_subclassed && OperatingSystem.IsWindows())
                _subclassed = SetWindowSubclass(_hwnd, _proc, 101, 0);
        }
        remove => _windowMessageReceived -= value;
    }

    private nint OnMessage(nint hWnd, uint uMsg, nuint wParam, nint lParam, nuint uIdSubclass, nuint dwRefData)
    {
        var args = new WindowMessageEventArgs(new Message(hWnd, uMsg, wParam, lParam));
        _windowMessageReceived?.Invoke(this, args);
        return DefSubclassProc(hWnd, uMsg, wParam, lParam);
    }

    public void Dispose()
    {
        if (_subclassed)
            RemoveWindowSubclass(_hwnd, _proc, 101);
        _subclassed = false;
    }
}
