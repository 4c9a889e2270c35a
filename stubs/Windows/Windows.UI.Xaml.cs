// Stand-in for the Windows Runtime's Windows.UI.Xaml, .Controls and .Navigation, which exist only on
// Windows: just the members that the library calls. Nothing is drawn; the WebView loads no page and
// reports each navigation as completed at once.
using System;
using Windows.UI.Xaml.Navigation;

namespace Windows.UI.Xaml
{
    public enum Visibility
    {
        Visible,
        Collapsed,
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace Windows.UI.Xaml.Navigation
{
    public sealed class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }

    public delegate void LoadCompletedEventHandler(object sender, NavigationEventArgs e);
}

namespace Windows.UI.Xaml.Controls
{
    public class UserControl
    {
    }

    public sealed class Border
    {
        public Visibility Visibility { get; set; }
    }

    public sealed class Button
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Presses the button, as a user's tap would.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
        }
    }

    public sealed class WebView
    {
        public Uri Source { get; set; }

        public event LoadCompletedEventHandler LoadCompleted;

        public void Navigate(Uri source)
        {
            Source = source;
            if (LoadCompleted != null)
            {
                LoadCompleted(this, new NavigationEventArgs(source));
            }
        }
    }
}
