// Stand-in for the phone: starts the app on the stand-in platform, answers its alerts, sheets and
// gallery, shows the current page as text and carries out typed taps.
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Handset
    {
        public static Handset Current { get; } = new Handset();

        public MainLoop Loop { get; } = new MainLoop();

        /// <summary>
        /// What the phone showed besides pages: alerts, sheets, the gallery and shares.
        /// </summary>
        public List<string> Log { get; } = new List<string>();

        /// <summary>
        /// Answers for sheets and the gallery; when empty, ReadLine is asked.
        /// </summary>
        public Queue<string> Answers { get; } = new Queue<string>();
        public Func<string> ReadLine { get; set; } = () => null;
        public Action<string> Write { get; set; } = _ => { };

        private Handset()
        {
            Device.PlatformServices = new PlatformServices(Loop);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            Loop.AfterEach = EnablePages;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) =>
            {
                Show($"ALERT {a.Title} | {a.Message}");
                a.SetResult(a.Accept != null);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) =>
            {
                Show($"SHEET {a.Title}: {string.Join(" | ", a.Buttons.Concat(new[] { a.Cancel }))}");
                a.SetResult(Answer());
            });
            MediaImplementation.PickPhoto = () =>
            {
                Show("GALLERY path?");
                return Task.FromResult(Answer());
            };
            Share.Handler = request =>
            {
                Show($"SHARE {request.Title} | {request.Uri}");
                return Task.CompletedTask;
            };
        }

        public void Show(string text)
        {
            Log.Add(text);
            Write(text);
        }

        private string Answer()
        {
            if (Answers.Count > 0)
                return Answers.Dequeue();
            var line = ReadLine();
            Write("> " + line);
            return line;
        }

        /// <summary>
        /// Starts a new app, as the platform head does, and waits until it has shown its first page.
        /// </summary>
        public Application Start(Func<Application> create)
        {
            Application app = null;
            Loop.Run(() => app = create());
            return app;
        }

        /// <summary>
        /// The page on top: of the modal stack, else of the main page's navigation stack.
        /// </summary>
        public Page CurrentPage
        {
            get
            {
                var main = Application.Current?.MainPage;
                var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
                return top is NavigationPage nav ? nav.CurrentPage : top;
            }
        }

        private Page _shown;

        // Pages go out to alerts through MessagingCenter only once they are on line; the page on
        // top appears and the one it covers disappears, as on a device.
        private void EnablePages()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return;
            foreach (var page in new[] { main }.Concat(main.Navigation.ModalStack))
            {
                page.IsPlatformEnabled = true;
                foreach (var pushed in page.Navigation.NavigationStack)
                    pushed.IsPlatformEnabled = true;
            }
            var current = CurrentPage;
            if (current != _shown)
            {
                _shown?.SendDisappearing();
                _shown = current;
                current.SendAppearing();
            }
        }

        private static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement v && !v.IsVisible)
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var e in Visible(child))
                    yield return e;
        }

        private static string Name(ImageSource source)
        {
            return Path.GetFileNameWithoutExtension((source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString());
        }

        /// <summary>
        /// The current page as text: labels, fields as [placeholder: text], buttons as &lt;text&gt;,
        /// pickers as {title: item}, pictures as (picture url).
        /// </summary>
        public string Screen()
        {
            var lines = new List<string> { $"== {CurrentPage?.GetType().Name} ==" };
            foreach (var element in Visible(CurrentPage))
            {
                switch (element)
                {
                    case Label l when !string.IsNullOrEmpty(l.Text ?? l.FormattedText?.ToString()):
                        lines.Add(l.Text ?? l.FormattedText.ToString());
                        break;
                    case Entry entry:
                        lines.Add($"[{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}]");
                        break;
                    case Editor editor:
                        lines.Add($"[{editor.Placeholder}: {editor.Text}]");
                        break;
                    case Button button:
                        lines.Add($"<{button.Text}>");
                        break;
                    case ImageButton imageButton:
                        lines.Add($"<{Name(imageButton.Source)}>");
                        break;
                    case Image image when image.Source is UriImageSource picture:
                        lines.Add($"(picture {picture.Uri})");
                        break;
                    case Picker picker:
                        lines.Add($"{{{picker.Title}: {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")}}}");
                        break;
                }
            }
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Carries out one command (type, tap, pick, back) on the main thread and returns once the
        /// app is idle: null when done, else what went wrong.
        /// </summary>
        public string Do(string command)
        {
            string error = null;
            Loop.Run(async () => error = await Execute(command));
            return error;
        }

        private async Task<string> Execute(string command)
        {
            var verb = command.Split(' ')[0];
            var rest = command.Substring(verb.Length).Trim();
            var parts = rest.Split(new[] { ':' }, 2);
            var value = parts.Length > 1 ? parts[1].Trim() : "";
            var elements = Visible(CurrentPage).ToList();
            switch (verb)
            {
                case "type":
                    var input = elements.OfType<InputView>().FirstOrDefault(i => i.Placeholder == parts[0]);
                    if (input == null)
                        return $"no field \"{parts[0]}\" on the screen";
                    input.Text = value;
                    return null;
                case "tap":
                    var target = elements.FirstOrDefault(e => e is Button b && b.Text == rest
                        || e is ImageButton i && (Name(i.Source) == rest || Name(i.Source) == Path.GetFileNameWithoutExtension(rest))
                        || e is Label l && l.Text?.Trim() == rest && l.GestureRecognizers.Count > 0);
                    if (target is IButtonController button)
                        button.SendClicked();
                    else if (target is Label label)
                        foreach (var tap in label.GestureRecognizers.OfType<TapGestureRecognizer>())
                            tap.SendTapped(label);
                    else
                        return $"nothing to tap named \"{rest}\"";
                    return null;
                case "pick":
                    var picker = elements.OfType<Picker>().FirstOrDefault(p => p.Title == parts[0]);
                    if (picker == null || !picker.Items.Contains(value))
                        return $"no picker \"{parts[0]}\" with \"{value}\"";
                    picker.SelectedIndex = picker.Items.IndexOf(value);
                    return null;
                case "back":
                    var main = Application.Current.MainPage;
                    if (main.Navigation.ModalStack.Count > 0)
                        await main.Navigation.PopModalAsync();
                    else if (main is NavigationPage nav && nav.Navigation.NavigationStack.Count > 1)
                        await nav.PopAsync();
                    else
                        return "nothing to go back to";
                    return null;
                default:
                    return $"unknown command \"{verb}\": type, tap, pick or back";
            }
        }
    }
}
