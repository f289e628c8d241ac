// Stand-in for the phone: starts the launcher activity of the app's Android head, is its screen
// (prints the page on top as text) and its touch (typed commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Xamarin.Forms;

namespace AndroidDevice
{
    public class Phone
    {
        private readonly TextWriter _screen;
        private readonly MainLoop _mainLoop = new MainLoop();
        private List<object> _numbered = new List<object>();

        public Phone(TextWriter screen)
        {
            _screen = screen;
        }

        /// <summary>
        /// Creates the activity marked MainLauncher, as Android does when the app is started.
        /// </summary>
        public void Start()
        {
            SynchronizationContext.SetSynchronizationContext(_mainLoop);

            var launcher = Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
                .Select(TryLoad)
                .Where(x => x != null && x.GetReferencedAssemblies().Any(r => r.Name == typeof(Activity).Assembly.GetName().Name))
                .SelectMany(x => x.GetTypes())
                .Single(x => x.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

            ((Activity)Activator.CreateInstance(launcher)).PerformCreate(null);
            _mainLoop.RunUntilIdle();
            Print();
        }

        private static Assembly TryLoad(string path)
        {
            try
            {
                return Assembly.LoadFrom(path);
            }
            catch (BadImageFormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Carries out one command, then prints the screen; false once the phone is to stop.
        /// </summary>
        public bool Run(string command)
        {
            var parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts.FirstOrDefault() ?? "";
            if (verb == "quit")
                return false;

            var error = Execute(verb, parts.Skip(1).ToArray());
            _mainLoop.RunUntilIdle();
            if (error != null)
                _screen.WriteLine(error);
            Print();
            return true;
        }

        private string Execute(string verb, string[] args)
        {
            if (verb == "back")
            {
                Application.Current.MainPage.SendBackButtonPressed();
                return null;
            }

            if (verb == "wait" && args.Length == 1 && double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                _mainLoop.RunFor(TimeSpan.FromSeconds(seconds));
                return null;
            }

            var target = args.Length > 0 && int.TryParse(args[0], out var number) && number >= 1 && number <= _numbered.Count
                ? _numbered[number - 1]
                : null;
            var text = string.Join(" ", args.Skip(1));

            switch (verb)
            {
                case "tap" when target is ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    return null;
                case "tap" when target is Button button:
                    // A real screen silently ignores a tap on a disabled button; here the tap is
                    // reported back as an error instead.
                    if (!button.IsEnabled) return $"Button {args[0]} is greyed out.";
                    ((IButtonController)button).SendClicked();
                    return null;
                case "pick" when target is Picker picker:
                    var index = picker.Items.IndexOf(text);
                    if (index < 0) return $"Picker {args[0]} has no choice \"{text}\".";
                    picker.SelectedIndex = index;
                    return null;
                case "type" when target is Entry entry:
                    entry.Text = text;
                    return null;
                case "slide" when target is Slider slider && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
                    slider.Value = value;
                    return null;
                case "tap": case "pick": case "type": case "slide":
                    return $"No such target for {verb}: {string.Join(" ", args)}";
                default:
                    return $"Unknown command: {verb} {string.Join(" ", args)}".TrimEnd() +
                           " (tap N, pick N <choice>, type N <text>, slide N <value>, back, wait <seconds>, quit)";
            }
        }

        /// <summary>
        /// Prints the modal page if one is shown, else the Shell's current page.
        /// </summary>
        private void Print()
        {
            var mainPage = Application.Current.MainPage;
            var page = mainPage.Navigation.ModalStack.LastOrDefault() ?? (mainPage as Shell)?.CurrentPage ?? mainPage;

            _numbered = new List<object>();
            _screen.WriteLine($"=== {page.Title} ===");
            foreach (var item in page.ToolbarItems)
                Line(item, $"toolbar item: {item.Text}", item.IsEnabled);
            Walk(page);
            _screen.WriteLine();
        }

        private void Line(object target, string text, bool enabled)
        {
            _numbered.Add(target);
            _screen.WriteLine($"{_numbered.Count,3}. {text}{(enabled ? "" : " (greyed out)")}");
        }

        private void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;

            var enabled = (element as VisualElement)?.IsEnabled ?? true;
            switch (element)
            {
                case Label label:
                    Line(label, $"label: {label.Text}", enabled);
                    break;
                case Entry entry:
                    Line(entry, $"entry: {entry.Text}", enabled);
                    break;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "(none)";
                    Line(picker, $"picker: {selected} [{string.Join(" | ", picker.Items)}]", enabled);
                    break;
                case Slider slider:
                    Line(slider, $"slider: {Format(slider.Value)} (from {Format(slider.Minimum)} to {Format(slider.Maximum)})", enabled);
                    break;
                case Button button:
                    Line(button, $"button: {button.Text}", enabled);
                    break;
                case Image image:
                    Line(image, $"image: {(image.Source as FileImageSource)?.File}", enabled);
                    break;
                case ItemsView itemsView:
                    // Each item is made from the template with the item as its BindingContext, as the
                    // renderer makes it when it scrolls into view.
                    foreach (var item in itemsView.ItemsSource ?? new object[0])
                    {
                        if (itemsView.ItemTemplate?.CreateContent() is View view)
                        {
                            view.BindingContext = item;
                            Walk(view);
                        }
                    }
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                        Walk(child);
                    break;
            }
        }

        private static string Format(double value) => Math.Round(value, 3).ToString(CultureInfo.InvariantCulture);
    }
}
