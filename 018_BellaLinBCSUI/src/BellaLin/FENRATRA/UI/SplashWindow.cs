using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using WinRT.Interop;
using WinUIEx;
using BellaLin.BCS.UI;

namespace BellaLin.FENRATRA.UI
{
    public sealed partial class SplashWindow : Microsoft.UI.Xaml.Window
    {
        // Floor for how long each status string is actually shown, no matter how fast
        // SetStatus() is called in quick succession.
        private static readonly TimeSpan MinStatusDisplay = TimeSpan.FromSeconds(1);

        // flipped once the window is actually torn down, so an in-flight PumpStatusAsync
        // doesn't keep touching a dead TextBlock after the splash closes
        private bool _closed;
        private bool _statusPumpRunning;

        // skip consecutive duplicate status lines instead of queuing them twice
        private string _lastEnqueuedStatus;

        // flipped once the first frame of the splash UI has actually been drawn (or
        // the attempt to show it gave up) - see OnRootLoaded / WaitForRenderAsync()
        private readonly TaskCompletionSource _readyToShow =
            new(TaskCreationOptions.RunContinuationsAsynchronously);

        // one-at-a-time display queue for status strings - see SetStatus / PumpStatusAsync
        private readonly Queue<string> _statusQueue = new();
        private Task _statusPumpTask = Task.CompletedTask;

        // HWND_TOPMOST is (HWND)-1 in the Win32 headers
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        // SetWindowPos uFlags bits actually used below
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_SHOWWINDOW = 0x0040;

        public SplashWindow()
        {
            InitializeComponent();
            VersionText.Text = App.VersionDescription;

            Closed += (_, _) => { _closed = true; };   // see _closed note above

            if (AppWindow.Presenter is OverlappedPresenter overlappedPresenter)
            {
                overlappedPresenter.SetBorderAndTitleBar(hasBorder: false, hasTitleBar: false);
                overlappedPresenter.IsResizable = false;
                overlappedPresenter.IsMaximizable = false;
                overlappedPresenter.IsMinimizable = false;
                overlappedPresenter.IsAlwaysOnTop = true;
            }
            // Keeps the splash out of Alt+Tab and the taskbar.
            AppWindow.IsShownInSwitchers = false;

            this.SetWindowSize(500, 300);
            this.CenterOnScreen();

            // Image loading and bringing to front wait until the root grid is loaded, because
            // there is nothing to render before then.
            RootGrid.Loaded += OnRootLoaded;
            
        }

        private async void OnRootLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var imagePath = Path.Combine(App.AppPath, "Images", "splashscreenv4.png");

                // A missing image is not an error; the splash still shows the version and status
                // text and still releases _readyToShow.
                if (File.Exists(imagePath))
                {
                    var pngBytes = File.ReadAllBytes(imagePath);

                    var bmp = new BitmapImage();
                    using (var stream = new Windows.Storage.Streams.InMemoryRandomAccessStream())
                    {
                        await stream.WriteAsync(pngBytes.AsBuffer());
                        // The stream position is at the end after writing, so it must be rewound
                        // before the bitmap reads it.
                        stream.Seek(0);
                        await bmp.SetSourceAsync(stream);
                    }
                    SplashImage.Source = bmp;
                }

                // Wait for CompositionTarget.Rendering — fires right before each
                // render pass. Waiting for 2 ticks ensures at least one full
                // render has completed after the image source was assigned.
                await WaitForRenderTicksAsync(2);

                ForceToForeground();
            }
            catch (Exception ex)
            {
                // non-critical: the finally block still has to release _readyToShow
                SetStatus("Splash image error: " + ex.Message, verbose: true);
            }
            finally
            {
                // TrySetResult is a no-op if it's already been set
                _readyToShow.TrySetResult();
            }
        }

        private Task WaitForRenderTicksAsync(int count)
        {
            var tcs = new TaskCompletionSource();
            var ticks = 0;

            void Handler(object s, object a)
            {
                // Removes itself after the requested number of frames so the handler does not keep
                // firing on every render for the life of the app.
                if (++ticks >= count)
                {
                    CompositionTarget.Rendering -= Handler;
                    tcs.TrySetResult();
                }
            }

            CompositionTarget.Rendering += Handler;
            return tcs.Task;
        }

        public void SetStatus(string text, bool verbose = false)
        {
            // Verbose messages are dropped entirely, so the error reports from OnRootLoaded and
            // ForceToForeground never reach the screen.
            if (verbose)
                return;

            // On the UI thread the queue is touched directly; _statusQueue and the pump flags have
            // no lock and rely on only ever being used from this dispatcher thread.
            if (DispatcherQueue.HasThreadAccess)
            {
                EnqueueStatus(text);
                return;
            }
            // Going through the queue keeps the on-screen display consistent
            // with the actual order strings were requested in.
            DispatcherQueue.TryEnqueue(() => { EnqueueStatus(text); });
        }

        private void EnqueueStatus(string text)
        {
            // Only compares with the most recently enqueued string, so "A", "B", "A" still queues
            // all three.
            if (text == _lastEnqueuedStatus)
                return;

            _lastEnqueuedStatus = text;
            _statusQueue.Enqueue(text);
            // Only one pump may run at a time; a running pump picks up this entry on its next loop
            // pass, so starting a second would show strings out of order and cut their display
            // time.
            if (!_statusPumpRunning)
                _statusPumpTask = PumpStatusAsync();
        }

        public async Task WaitForStatusDrainAsync()
        {
            var flushed = new TaskCompletionSource();
            // Posting a no-op and awaiting it lets any EnqueueStatus work items already queued
            // from other threads run first, so their strings are counted before the drain check
            // below.
            if (!DispatcherQueue.TryEnqueue(() => flushed.TrySetResult()))
            {
                // never hang the caller if the dispatcher refuses the work item
                flushed.TrySetResult();
            }
            await flushed.Task;

            // Loops rather than awaiting once: while awaiting the pump, new statuses can arrive
            // and start a fresh pump task, so the field is re-read until the queue is empty and no
            // pump is running, or the window has closed.
            while (!_closed && (_statusPumpRunning || _statusQueue.Count > 0))
            {
                await _statusPumpTask;
            }
        }

        private async Task PumpStatusAsync()
        {
            _statusPumpRunning = true;
            try
            {
                while (!_closed && _statusQueue.Count > 0)
                {
                    // Each string stays up for the full MinStatusDisplay before the next one
                    // replaces it, so five quick calls take about five seconds to show.
                    StatusText.Text = _statusQueue.Dequeue();
                    await Task.Delay(MinStatusDisplay);
                }
            }
            finally
            {
                // Cleared in finally so a later EnqueueStatus can start a new pump even if this
                // one ended by closing.
                _statusPumpRunning = false;
            }
        }

        /// <summary>
        /// Completes once the splash window's first frame has actually been rendered
        /// (or once the initial attempt to show it has given up).
        /// </summary>
        public Task WaitForRenderAsync() => _readyToShow.Task;

        
        public void ForceToForeground()
        {
            try
            {
                nint thisHwnd  = WindowNative.GetWindowHandle(this);
                nint prevHwnd  = GetForegroundWindow();
                
                uint prevThreadId   = GetWindowThreadProcessId(prevHwnd, out _);
                uint myThreadId     = GetCurrentThreadId();
                // Attaching to the foreground window's input queue is what lets
                // SetForegroundWindow take focus from another thread; attaching a thread to itself
                // is skipped.
                bool threadsAttached = prevThreadId != myThreadId &&
                                       AttachThreadInput(myThreadId, prevThreadId, true);

                try
                {
                    // Re-asserts topmost at the Win32 level and shows the window without changing
                    // the position and size set in the constructor.
                    SetWindowPos(thisHwnd, HWND_TOPMOST, 0, 0, 0, 0,
                                 SWP_NOMOVE | SWP_NOSIZE | SWP_SHOWWINDOW);
                    BringWindowToTop(thisHwnd);
                    SetForegroundWindow(thisHwnd);

                }
                finally
                {
                    // Detach only when the attach actually succeeded, and always, even if the
                    // calls above throw.
                    if (threadsAttached)
                        AttachThreadInput(myThreadId, prevThreadId, false);
                    
                }
                
            }
            catch (Exception ex)
            {
                SetStatus("Splash foreground error: " + ex.Message, verbose: true);
            }
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool BringWindowToTop(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,
                                                int X, int Y, int cx, int cy, uint uFlags);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();
                        
    }

}
