// Stand-in for the phone's platform: the Xamarin.Forms services that a device would give, and a
// main thread whose SynchronizationContext counts the app's running async work.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// The main thread: runs posted work one item at a time. Queued items and async void methods
    /// still running are counted, so a caller can wait until the app is idle.
    /// </summary>
    public class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread _thread;
        private int _running;

        /// <summary>
        /// Runs on the main thread after each item, e.g. to bring newly shown pages on line.
        /// </summary>
        public Action AfterEach { get; set; }

        public MainLoop()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                    AfterEach?.Invoke();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                finally
                {
                    OperationCompleted();
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref _running);
            _queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
                d(state);
            else
                Run(() => d(state));
        }

        public override void OperationStarted() => Interlocked.Increment(ref _running);

        public override void OperationCompleted()
        {
            if (Interlocked.Decrement(ref _running) == 0)
                lock (_queue) Monitor.PulseAll(_queue);
        }

        /// <summary>
        /// Runs the action on the main thread and returns once the app is idle again.
        /// </summary>
        public void Run(Action action)
        {
            Post(_ => action(), null);
            lock (_queue)
                while (Volatile.Read(ref _running) > 0)
                    Monitor.Wait(_queue, 50);
        }
    }

    public class PlatformServices : IPlatformServices
    {
        private readonly MainLoop _loop;

        public PlatformServices(MainLoop loop) => _loop = loop;

        public bool IsInvokeRequired => !_loop.IsMainThread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => "Phone";

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(_ => action(), null);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => _loop.Post(s =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }, null));
        }

        public Ticker CreateTicker() => throw new NotImplementedException();
        public string GetHash(string input) => throw new NotImplementedException();
        public string GetMD5Hash(string input) => throw new NotImplementedException();
        public Color GetNamedColor(string name) => throw new NotImplementedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotImplementedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => new NoStorage();
        public void OpenUriAction(Uri uri) => throw new NotImplementedException();
        public void QuitApplication() => throw new NotImplementedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The phone keeps no image cache: the cache folder is said to exist and nothing is stored.
    /// </summary>
    public class NoStorage : IIsolatedStorageFile
    {
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(true);
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);
        public Task CreateDirectoryAsync(string path) => Task.CompletedTask;
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => throw new NotImplementedException();
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => throw new NotImplementedException();
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => throw new NotImplementedException();
    }
}
