/*
 * Drives OAuthControl through the WebView stub, whose Navigate raises LoadCompleted at once, so
 * each test plays the service's redirect by navigating to the redirect address with a code or an
 * error in the query. SignIn sets the static SdkData.AppKey and RedirectUri before CtlGetUri,
 * which builds the authorize address from them. The tests check what the control keeps from the
 * redirect, that OBrowserNavigated is raised once, and how the cancel button and Cancel differ.
 */
using System;
using Windows.UI.Xaml;
using Xunit;

namespace SolriTor.Tests
{
    public class OAuthControlTests
    {
        static OAuthControl SignIn()
        {
            SdkData.AppKey = "4242";
            SdkData.RedirectUri = "https://example.org/";
            var control = new OAuthControl();
            control.CtlGetUri(new XCheckProperty { Scope = "all email", Display = DisplayEnum.Mobile }, GrantTypeEnum.authorization_code);
            return control;
        }

        [Fact]
        public void CtlGetUri_NavigatesToTheAuthorizePage_AndTheRedirectGivesTheCode()
        {
            OAuthControl control = SignIn();
            int navigated = 0;
            control.OBrowserNavigated += (sender, e) => navigated++;

            Assert.Equal("/oauth2/authorize", control.webView.Source.AbsolutePath);
            // The space in Scope is escaped as %20, the unset Browser still gives an empty
            // Browser=, and Display goes out by its member name, Mobile.
            Assert.Equal("?client_id=4242&redirect_uri=https://example.org/&scope=all%20email&Browser=&response_type=code&grant_type=authorization_code&display=Mobile",
                control.webView.Source.Query);
            Assert.Equal(Visibility.Visible, control.bdrLoading.Visibility);
            // Until a redirect arrives, XErrCode reads XPARAM_ERR.
            Assert.Equal(SdkErrCode.XPARAM_ERR, control.XErrCode);

            control.webView.Navigate(new Uri("https://example.org/?code=abc"));

            Assert.Equal("abc", control.XJalvabexRetCode);
            Assert.Equal("", control.XJalvabexErrCode);
            Assert.Equal(1, navigated);
        }

        [Fact]
        public void ARefusedSignIn_GivesTheErrorCode()
        {
            OAuthControl control = SignIn();
            int navigated = 0;
            control.OBrowserNavigated += (sender, e) => navigated++;

            control.webView.Navigate(new Uri("https://example.org/?error=access_denied&error_code=21330"));

            // An error redirect sets only the error code; XJalvabexRetCode stays null, not empty.
            Assert.Equal("21330", control.XJalvabexErrCode);
            Assert.Null(control.XJalvabexRetCode);
            Assert.Equal(1, navigated);
        }

        [Fact]
        public void TheCancelButtonRaisesOBrowserCancelled_AndCancelClearsTheCode()
        {
            OAuthControl control = SignIn();
            control.webView.Navigate(new Uri("https://example.org/?code=abc"));
            int cancelled = 0;
            control.OBrowserCancelled += (sender, e) => cancelled++;

            // The button raises OBrowserCancelled but keeps the code; only Cancel clears it to ""
            // and sets USER_CANCEL.
            control.btnCancel.PerformClick();

            Assert.Equal(1, cancelled);
            Assert.Equal("abc", control.XJalvabexRetCode);

            control.Cancel();

            Assert.Equal("", control.XJalvabexRetCode);
            Assert.Equal(SdkErrCode.USER_CANCEL, control.XErrCode);
        }

        [Fact]
        public void CtlCheckToken_NavigatesToTheUploadAddress_AndShowsBdrAu()
        {
            var control = new OAuthControl();

            control.CtlCheckToken(new cmdUploadPic());

            Assert.Equal("/2/statuses/upload.json", control.webView.Source.AbsolutePath);
            Assert.Equal(Visibility.Visible, control.bdrAu.Visibility);
            Assert.Equal(Visibility.Collapsed, control.bdrLoading.Visibility);
        }
    }
}
