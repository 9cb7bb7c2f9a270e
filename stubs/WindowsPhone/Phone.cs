// Stand-in for the phone itself: starts the app as the phone does, then turns typed commands into
// button taps, touches at a point, the Back key and turns of the phone. It prints each page that
// comes into view. The console program in stubs/Phone drives it; tests drive it the same way.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public class Phone
    {
        private readonly TextWriter output;

        public Phone(TextWriter output)
        {
            this.output = output;
            MessageBox.Output = output;
        }

        public PhoneApplicationFrame Frame { get; private set; }

        public bool Closed { get; private set; }

        /// <summary>Creates the app, raises Launching and navigates to the manifest's start page.</summary>
        public void Start<TApp>() where TApp : Application, new()
        {
            Dispatcher.Clear();
            new TApp();
            Frame = PhoneApplicationFrame.Last;
            Frame.Navigated += (sender, e) => Print((PhoneApplicationPage)e.Content);
            PhoneApplicationService.Current.RaiseLaunching();
            XDocument manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
            string startPage = (string)manifest.Descendants("DefaultTask").First().Attribute("NavigationPage");
            Frame.Navigate(new Uri("/" + startPage, UriKind.Relative));
            Dispatcher.RunAll();
        }

        /// <summary>Reads commands until the end of input or until the app closes; returns the exit code.</summary>
        public int Run(TextReader input)
        {
            string line;
            while (!Closed && (line = input.ReadLine()) != null)
            {
                try
                {
                    Input(line);
                }
                catch (Exception e)
                {
                    output.WriteLine(e);
                    return 1;
                }
            }
            Close();
            return 0;
        }

        /// <summary>One typed command; an exception that the app leaves unhandled comes out of here.</summary>
        public void Input(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length == 3 && words[0] == "tap"
                    && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double x)
                    && double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
                    Touch(x, y);
                else if (words.Length > 1 && words[0] == "tap")
                    TapButton(string.Join(" ", words.Skip(1)));
                else if (words.Length == 1 && words[0] == "back")
                    BackKey();
                else if (words.Length == 2 && words[0] == "turn" && Enum.TryParse(words[1], out PageOrientation orientation))
                    Turn(orientation);
                else
                    output.WriteLine("Commands: tap <button text> | tap <x> <y> | back | turn <orientation>");
                Dispatcher.RunAll();
            }
            catch (Exception e)
            {
                ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(e, false);
                Application.Current.RaiseUnhandledException(args);
                if (!args.Handled)
                    throw;
            }
        }

        private void TapButton(string text)
        {
            Button button = Tree(Frame.Content).OfType<Button>().FirstOrDefault(b => b.Content?.ToString() == text);
            if (button == null)
                output.WriteLine("No button: " + text);
            else
                button.RaiseClick();
        }

        /// <summary>Hits the last-drawn element with a background whose box holds the point, and bubbles up from it.</summary>
        private void Touch(double x, double y)
        {
            UIElement hit = null;
            void Visit(UIElement element, double left, double top)
            {
                left += Canvas.GetLeft(element);
                top += Canvas.GetTop(element);
                FrameworkElement box = element as FrameworkElement;
                bool background = (element as Panel)?.Background != null || (element as Border)?.Background != null;
                if (background && x >= left && x < left + box.Width && y >= top && y < top + box.Height)
                    hit = element;
                foreach (UIElement child in element.Elements)
                    Visit(child, left, top);
            }
            Visit(Frame.Content, 0, 0);
            for (UIElement element = hit; element != null; element = element.Parent)
                element.RaiseMouseLeftButtonDown(new MouseButtonEventArgs());
        }

        /// <summary>The page may cancel the Back key; else the frame goes back, or the app closes.</summary>
        private void BackKey()
        {
            CancelEventArgs e = new CancelEventArgs();
            Frame.Content.RaiseBackKeyPress(e);
            if (e.Cancel)
                return;
            if (Frame.CanGoBack)
                Frame.GoBack();
            else
                Close();
        }

        private void Turn(PageOrientation orientation)
        {
            PhoneApplicationPage page = Frame.Content;
            if (((int)orientation & (int)page.SupportedOrientations) != 0)
                page.RaiseOrientationChanged(orientation);
        }

        private void Close()
        {
            if (Closed)
                return;
            Closed = true;
            PhoneApplicationService.Current.RaiseClosing();
        }

        private static IEnumerable<UIElement> Tree(UIElement element)
        {
            return new[] { element }.Concat(element.Elements.SelectMany(Tree));
        }

        private void Print(PhoneApplicationPage page)
        {
            IEnumerable<string> shown = Tree(page).Select(e => e is TextBlock t ? t.Text : e is Button b ? "[" + b.Content + "]" : null);
            output.WriteLine(page.GetType().Name + ": " + string.Join(" ", shown.Where(s => s != null)));
        }
    }
}
