// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init sets up a
// headless platform whose main thread is the SynchronizationContext that calls it (the phone's main
// loop), and LoadApplication starts the app and shows the Shell's first page, as the renderer does.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Activity activity, Bundle bundle)
        {
            // This Init ignores the activity and bundle, unlike Xamarin.Forms on Android, which
            // keeps the activity as the app's context.
            Device.PlatformServices = new HeadlessPlatformServices(SynchronizationContext.Current);
            Device.Info = new HeadlessDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
        }
    }

    internal class HeadlessPlatformServices : IPlatformServices
    {
        private readonly SynchronizationContext _mainLoop;

        public HeadlessPlatformServices(SynchronizationContext mainLoop)
        {
            _mainLoop = mainLoop;
        }

        public bool IsInvokeRequired => SynchronizationContext.Current != _mainLoop;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub, unlike Android, where it follows the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _mainLoop.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback()) StartTimer(interval, callback);
            }));
        }

        public Ticker CreateTicker() => new HeadlessTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: case NamedSize.Header: return 20;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            new HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// Throws in this stub, unlike Android, which returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Only prints the address in this stub; on Android the URI is opened in a browser or
        /// matching app.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"Browser opens {uri}");

        public void QuitApplication()
        {
        }

        // Nothing is drawn, so views take no room of their own.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(Size.Zero);
    }

    /// <summary>
    /// Drives animations from the main loop, a frame each 16 ms.
    /// </summary>
    internal class HeadlessTicker : Ticker
    {
        private readonly HeadlessPlatformServices _platform;
        private Timer _timer;

        public HeadlessTicker(HeadlessPlatformServices platform)
        {
            _platform = platform;
        }

        protected override void EnableTimer() =>
            _timer = new Timer(_ => _platform.BeginInvokeOnMainThread(() => SendSignals(16)), null, 16, 16);

        protected override void DisableTimer() => _timer?.Dispose();
    }

    internal class HeadlessDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed sizes in this stub, unlike Android, which reads them from the device's display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    internal class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();

            // A Shell's renderer makes its first page; headless, the page is made here.
            if (application.MainPage is Shell shell)
                ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
        }
    }
}
