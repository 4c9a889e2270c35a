// Stand-in for what the XAML compiler makes of src/SolriTor/OAuthControl.xaml on Windows: the named
// elements as fields, and InitializeComponent, which creates them and hooks the view's handlers.
using Windows.UI.Xaml.Controls;

namespace SolriTor
{
    partial class OAuthControl
    {
        internal WebView webView;
        internal Border bdrLoading;
        internal Border bdrAu;
        internal Button btnCancel;

        public void InitializeComponent()
        {
            webView = new WebView();
            webView.LoadCompleted += webView_LoadCompleted;
            bdrLoading = new Border();
            bdrAu = new Border();
            btnCancel = new Button();
            btnCancel.Click += cancel;
        }
    }
}
