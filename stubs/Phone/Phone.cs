// The stand-in phone (the host's part, as the Android head would do it): starts the app on the
// stand-in platform, shows each screen as text and takes taps, typing, pull to refresh and the
// back button. The console program and the tests drive the app through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Nortevan.PhoneApp;
using Nortevan.PhoneApp.Authentication;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Nortevan.Phone
{
    public class Phone : IDisposable
    {
        private readonly UiThread _uiThread = new UiThread();
        private Page _shownPage;
        private AlertArguments _alert;

        /// <summary>
        /// Where the phone keeps the secure storage and the app's properties.
        /// </summary>
        public static string DataDirectory => Environment.GetEnvironmentVariable("PHONE_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nortevan-phone");

        /// <summary>
        /// Starts the app against the API at apiUrl; account is who signs in with either
        /// provider, none makes every sign-in fail.
        /// </summary>
        public Phone(string apiUrl, string account, string dataDirectory = null)
        {
            if (dataDirectory != null)
            {
                Environment.SetEnvironmentVariable("PHONE_DATA_DIR", dataDirectory);
            }

            _uiThread.AfterEach = ShowCurrentPage;
            _uiThread.Invoke(() =>
            {
                Device.PlatformServices = new PlatformServices(_uiThread);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                DependencyService.Register<IDeserializer, PropertiesDeserializer>();
                DependencyService.RegisterSingleton<IPlatformProviderAuthenticator>(new SignIn(account));
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _alert = alert);

                Constants.ApplicationURL = apiUrl;
                new App().SendStart();
            });
        }

        /// <summary>
        /// The screen as text: labels, [ buttons ], {editors}, (images), "- " list rows, the
        /// carousel's current slide, the open alert.
        /// </summary>
        public string Screen => _uiThread.Invoke(() =>
        {
            var lines = Shown(_shownPage).Select(item => item.Line).ToList();

            if (_alert != null)
            {
                lines.Add($"!! {_alert.Title}: {_alert.Message} [ {string.Join(" ] [ ", new[] { _alert.Accept, _alert.Cancel }.Where(b => b != null))} ]");
            }

            return string.Join(Environment.NewLine, lines.Where(line => line.Length > 0));
        });

        /// <summary>
        /// Taps what shows this text: a button of the open alert, else a button or anything with
        /// a tap gesture; an exact match wins over one that only contains the text.
        /// </summary>
        public void Tap(string text)
        {
            _uiThread.Invoke(() =>
            {
                if (_alert != null)
                {
                    var alert = _alert;

                    if (!string.Equals(text, alert.Accept, StringComparison.OrdinalIgnoreCase) && !string.Equals(text, alert.Cancel, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidOperationException($"An alert is open: tap {alert.Accept ?? alert.Cancel}.");
                    }

                    _alert = null;
                    alert.SetResult(string.Equals(text, alert.Accept, StringComparison.OrdinalIgnoreCase));
                    return;
                }

                var tappable = Shown(_shownPage).Where(item => item.Element is Button || TapGesture(item.Element) != null).ToList();
                var target = tappable.FirstOrDefault(item => item.Text == text)
                    ?? tappable.FirstOrDefault(item => string.Equals(item.Text, text, StringComparison.OrdinalIgnoreCase))
                    ?? tappable.FirstOrDefault(item => item.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    ?? throw new InvalidOperationException($"Nothing to tap shows \"{text}\".");

                if (target.Element is Button button)
                {
                    button.SendClicked();
                }
                else
                {
                    var (view, gesture) = TapGesture(target.Element).Value;
                    gesture.SendTapped(view);
                }
            });
        }

        /// <summary>
        /// Types into the editor on the screen, replacing its text.
        /// </summary>
        public void Type(string text)
        {
            _uiThread.Invoke(() =>
            {
                var editor = Shown(_shownPage).Select(item => item.Element).OfType<Editor>().FirstOrDefault()
                    ?? throw new InvalidOperationException("There is no editor on the screen.");
                editor.Text = text;
            });
        }

        /// <summary>
        /// Pulls the list on the screen down to refresh it.
        /// </summary>
        public void Refresh()
        {
            _uiThread.Invoke(() =>
            {
                var list = Shown(_shownPage).Select(item => item.Element).OfType<ListView>().FirstOrDefault(l => l.IsPullToRefreshEnabled)
                    ?? throw new InvalidOperationException("There is no list to refresh on the screen.");
                ((IListViewController)list).SendRefreshing();
            });
        }

        /// <summary>
        /// Swipes the carousel on the screen to its next slide; on the last slide it stays.
        /// </summary>
        public void Swipe()
        {
            _uiThread.Invoke(() =>
            {
                var carousel = Shown(_shownPage).Select(item => item.Element).OfType<Xamarin.Forms.CarouselView>().FirstOrDefault()
                    ?? throw new InvalidOperationException("There is no carousel to swipe on the screen.");

                if (carousel.Position < (carousel.ItemsSource?.Cast<object>().Count() ?? 0) - 1)
                {
                    carousel.Position++;
                }
            });
        }

        /// <summary>
        /// The phone's own back button.
        /// </summary>
        public void Back()
        {
            _uiThread.Invoke(() => Application.Current.MainPage.SendBackButtonPressed());
        }

        /// <summary>
        /// Waits until the screen shows the text, and gives the screen.
        /// </summary>
        public string WaitFor(string text, int seconds = 15)
        {
            var screen = "";

            for (var until = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < until; Thread.Sleep(50))
            {
                screen = Screen;

                if (screen.Contains(text))
                {
                    return screen;
                }
            }

            throw new TimeoutException($"The screen did not show \"{text}\". It shows:{Environment.NewLine}{screen}");
        }

        public void Dispose()
        {
            _uiThread.Invoke(() => MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName));
            _uiThread.Stop();
        }

        /// <summary>
        /// After each step on the UI thread the platform shows the page the app navigated to, with
        /// the appearing and disappearing a phone sends.
        /// </summary>
        private void ShowCurrentPage()
        {
            var mainPage = Application.Current?.MainPage;

            if (mainPage == null)
            {
                return;
            }

            mainPage.IsPlatformEnabled = true;
            var page = (mainPage as NavigationPage)?.CurrentPage ?? mainPage;

            if (page != _shownPage)
            {
                _shownPage?.SendDisappearing();
                _shownPage = page;
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
        }

        private static IEnumerable<ShownItem> Shown(Element element)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }

            switch (element)
            {
                case Label label:
                    var labelText = ShowText(label.FormattedText?.ToString() ?? label.Text);
                    yield return new ShownItem(label, labelText, labelText);
                    yield break;
                case Button button:
                    var buttonText = ShowText(button.Text);
                    yield return new ShownItem(button, buttonText, $"[ {buttonText} ]");
                    yield break;
                case Image image:
                    yield return new ShownItem(image, "", $"({(image.Source as FileImageSource)?.File})");
                    yield break;
                case Editor editor:
                    yield return new ShownItem(editor, editor.Text ?? "", "{" + (string.IsNullOrEmpty(editor.Text) ? editor.Placeholder : editor.Text) + "}");
                    yield break;
                case ListView list:
                    var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;

                    for (var i = 0; i < rows.Count; i++)
                    {
                        var row = Shown((rows[i] as ViewCell)?.View).Where(item => item.Text.Length > 0).ToList();
                        var rowText = "- " + string.Join(" | ", row.Select(item => item.Text.Trim()));

                        // Each row is one line; its parts stay tappable by their own text.
                        foreach (var item in row)
                        {
                            yield return new ShownItem(item.Element, item.Text, item == row[0] ? rowText : "");
                        }
                    }

                    yield return new ShownItem(list, "", "");
                    yield break;
                case Xamarin.Forms.CarouselView carousel:
                    // The current slide is its own template filled with the item at Position.
                    if (carousel.ItemTemplate?.CreateContent() is View slide)
                    {
                        slide.BindingContext = carousel.ItemsSource?.Cast<object>().ElementAtOrDefault(carousel.Position);

                        foreach (var item in Shown(slide))
                        {
                            yield return item;
                        }
                    }

                    yield return new ShownItem(carousel, "", "");
                    yield break;
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var item in Shown(child))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Icon-font glyphs (private use characters) show as their code, such as &lt;f053&gt;.
        /// </summary>
        private static string ShowText(string text)
        {
            return string.Concat((text ?? "").Replace(Environment.NewLine, " ").Replace("\n", " ")
                .Select(c => c >= '\ue000' && c <= '\uf8ff' ? $"<{(int)c:x}>" : c.ToString()));
        }

        private static (View view, TapGestureRecognizer gesture)? TapGesture(Element element)
        {
            for (var view = element as View; view != null; view = view.Parent as View)
            {
                var gesture = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

                if (gesture != null)
                {
                    return (view, gesture);
                }
            }

            return null;
        }

        private class ShownItem
        {
            public ShownItem(Element element, string text, string line)
            {
                Element = element;
                Text = text;
                Line = line;
            }

            public Element Element { get; }

            public string Text { get; }

            public string Line { get; }
        }
    }
}
