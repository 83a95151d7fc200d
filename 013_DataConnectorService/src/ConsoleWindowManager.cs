/*
 * Wraps Win32 console calls so a process started without a visible console can create one, drop
 * it, or hide and show its window. ReattachConsole creates the console and points Console output
 * at it.
 */
using System.Runtime.InteropServices;

public class ConsoleWindowManager
{
    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern IntPtr GetConsoleWindow();

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    private const int SW_HIDE = 0;
    private const int SW_SHOW = 5;

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool FreeConsole();

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool AllocConsole();

    /// <summary>
    /// Allocates a console for the current process and re-wires <see cref="Console.Out"/>/
    /// <see cref="Console.Error"/> to it.
    /// </summary>
    public static void ReattachConsole()
    {
        // AllocConsole fails when the process already has a console, and then the existing writers
        // are left as they are.
        if (AllocConsole())
        {
            // Writers set before the console existed do not follow it, so new ones are built on
            // the standard streams; AutoFlush makes each write appear at once.
            StreamWriter standardOutput = new(Console.OpenStandardOutput()) { AutoFlush = true };
            Console.SetOut(standardOutput);
            StreamWriter standardError = new(Console.OpenStandardError()) { AutoFlush = true };
            Console.SetError(standardError);
        }
    }

    /// <summary>
    /// Detaches the console of the current process.
    /// </summary>
    public static void DetachConsole()
    {
        FreeConsole();
    }

    public static void HideConsole()
    {
        IntPtr consoleHandle = GetConsoleWindow();
        // Zero means the process has no console window, so the call is skipped.
        if (consoleHandle != IntPtr.Zero)
        {
            ShowWindow(consoleHandle, SW_HIDE);
        }
    }

    public static void ShowConsole()
    {
        IntPtr consoleHandle = GetConsoleWindow();
        if (consoleHandle != IntPtr.Zero)
        {
            ShowWindow(consoleHandle, SW_SHOW);
        }
    }
}
