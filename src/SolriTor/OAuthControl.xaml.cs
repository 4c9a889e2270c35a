/*
 * Hosts a web view that runs the OAuth 2.0 authorization-code sign-in and reports the outcome
 * through public properties. CtlGetUri builds the authorize query from SdkData, the given
 * XCheckProperty and the grant type, then navigates webView to it and shows the loading border.
 * After each page loads, webView_LoadCompleted reads its address. A returned code goes into
 * XJalvabexRetCode and a refusal into XJalvabexErrCode, and either one raises OBrowserNavigated.
 * The cancel button only raises OBrowserCancelled, while Cancel() separately clears the code and
 * sets USER_CANCEL.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.System;
using SolriTor;

namespace SolriTor
{
    public sealed partial class OAuthControl : UserControl
    {
        //校验属性
        private XCheckProperty mCheckProperty;

        public OAuthControl()
        {
            // Creates the named elements webView, bdrLoading and bdrAu from the markup; every
            // other method here uses them, so nothing may run before this call.
            this.InitializeComponent();
        }
 
        /// <summary>
        /// These are plain delegate-typed properties, not events: assigning one replaces any
        /// earlier handler instead of adding to it, and a null value makes the control skip the
        /// notification.
        /// </summary>
        public EventHandler OBrowserCancelled { set; get; }
        public EventHandler OBrowserNavigated { set; get; }
 
        //浏览器跳转实体
        //XAML类需要预分配属性，属性需要都为符合特定zhengze的
        public Uri URL { set; get; }
        public bool IsBusy { set; get; }
        public string PostData { set; get; }

        //新浪返回的错误代码
        //当用户拒绝授权时（返回：redirect_uri?error=access_denied&error_description=用户拒绝授权&error_code=21330）
        public string XJalvabexErrCode { set; get; }

        //获取CODE
        public string XJalvabexRetCode { set; get; }

        //默认传-1表示未初始化
        public SdkErrCode XErrCode = SdkErrCode.XPARAM_ERR;

        //Restoken里面包含uid ，accesstoken，tokensecret
        public SdkAuthRes XResToken = null;

        /// <summary>
        /// 授权地址，获取CODE
        /// </summary>
        public void CtlGetUri(XCheckProperty mCheckProperty, GrantTypeEnum Grant_type)
        {
            // 生成oauth2.0授权axis所需的参数列表
            Dictionary<string, string> dicParameter = new Dictionary<string, string>();
            // Dictionary.Add throws on a repeated key, so each parameter name appears once; a null
            // AppKey or RedirectUri is accepted and later renders as an empty value.
            dicParameter.Add("client_id", SdkData.AppKey);
            dicParameter.Add("redirect_uri", SdkData.RedirectUri);
            // Scope and Browser are escaped with Uri.EscapeUriString, and a null or empty value
            // still yields the key with an empty value, such as scope=.
            dicParameter.Add("scope", string.IsNullOrEmpty(mCheckProperty.Scope) ? string.Empty : Uri.EscapeUriString(mCheckProperty.Scope));
            dicParameter.Add("Browser", string.IsNullOrEmpty(mCheckProperty.Browser) ? string.Empty : Uri.EscapeUriString(mCheckProperty.Browser));
            dicParameter.Add("response_type", ResponseTypeEnum.code.ToString());
            dicParameter.Add("grant_type", Grant_type.ToString());
            dicParameter.Add("display", mCheckProperty.Display.ToString());

            System.Text.StringBuilder sbParameter = new System.Text.StringBuilder();
            string keyvalue = "";
            foreach (KeyValuePair<string, string> item in dicParameter)
            {
                // For the three enum-valued keys the value is recomputed from the same sources
                // used when adding, so the emitted text matches the stored one; for example
                // DisplayEnum.Mobile becomes display=Mobile.
                switch (item.Key)
                {
                    case "response_type":
                        keyvalue = ResponseTypeEnum.code.ToString();
                        break;
                    case "grant_type":
                        keyvalue = Grant_type.ToString();
                        break;
                    case "display":
                        keyvalue = mCheckProperty.Display.ToString();
                        break;
                    default:
                        keyvalue = item.Value;
                        break;
                }

                sbParameter.AppendFormat("{0}={1}&", item.Key, keyvalue);
            }
            // Every pair was written with a trailing ampersand, so dropping the last character
            // turns client_id=K&...&display=Default& into client_id=K&...&display=Default; the
            // dictionary always holds seven entries, so the string is never empty here.
            string postData = sbParameter.ToString().Substring(0, sbParameter.ToString().Length - 1);
            string url = "https://api.weibo.com/oauth2/authorize?" + postData;
            this.PostData = "";
            this.IsBusy = false;
            this.URL = new Uri(url);
            this.webView.Navigate(this.URL);

            // The loading border stays visible until webView_LoadCompleted collapses it when the
            // first page finishes.
            this.bdrLoading.Visibility = Visibility.Visible;
            this.bdrAu.Visibility = Visibility.Collapsed;

            // The error state is reset so a refusal from an earlier attempt does not carry over;
            // XJalvabexRetCode is left as it was and is cleared only by Cancel.
            this.XJalvabexErrCode = "";
            this.XErrCode = SdkErrCode.XPARAM_ERR;
        }

        private void cancel(object sender, RoutedEventArgs e)
        {
            // Cancel() is not called here, so XErrCode and XJalvabexRetCode keep their values unless
            // someone calls it.
            if (this.OBrowserCancelled != null)
            {
                this.OBrowserCancelled(this, null);
            }
        }

        private void webView_LoadCompleted(object sender, Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            // Runs after every completed load, including intermediate pages of the sign-in flow,
            // and hides both borders each time so the web content shows.
            this.bdrLoading.Visibility = Visibility.Collapsed;
            this.bdrAu.Visibility = Visibility.Collapsed;
            string str = this.webView.Source.ToString(); //Url Source

            //标准授权回调地址
            //首先，要获取CODE ，再根据CODE获取access_token&uid&expires_in等
            {
                //接收到...OrNot网址的话则进行校验
                if ((str.IndexOf("com/?code=") > 0) || (str.IndexOf("org/?code=") > 0))
                {
                    //找到？号前的部分过滤 ，得到返回码
                    int indexbegin = str.IndexOf("?");
                    // Takes everything after the first '?' and then after the first '=', so an
                    // address ending in com/?code=abc123 yields abc123, while ?code=abc&state=x
                    // would yield abc&state=x.
                    string subRealCode = str.Substring(indexbegin + 1);
                    indexbegin = subRealCode.IndexOf("=");
                    subRealCode = subRealCode.Substring(indexbegin + 1);

                    //xaml作用域问题 不能直接用静态变量赋值
                    this.XJalvabexRetCode = subRealCode;

                    // Both a granted code and a refusal raise OBrowserNavigated with null args.
                    // Handlers tell the two apart by reading XJalvabexRetCode and XJalvabexErrCode.
                    if (this.OBrowserNavigated != null)
                        this.OBrowserNavigated(this, null);
                    // Returning here keeps a code redirect from also being checked for
                    // access_denied, so at most one branch handles each load.
                    return;
                }

                //如果用户拒绝授权时则处理SINA错误代码
                //    http://weibo.com/?error=access_denied&error_description=%E7%94%A8%E6%88%B7%E6%8B%92%E7%BB%9D%E6%8E%88%E6%9D%83&error_code=21330 ; 
                if (str.IndexOf("error=access_denied") > 0)
                {
                    //授权失败 返回错误码
                    this.XJalvabexErrCode = "21330";
                    //拿到错误码后停止网站回调
                    if (this.OBrowserNavigated != null)
                        this.OBrowserNavigated(this, null);
                }
            }
        }

        /// <summary>
        /// 发图判断-POST请求
        /// </summary>
        public void CtlCheckToken(cmdUploadPic mEndSessionCmd)
        {
            // Navigates to the fixed upload endpoint and, unlike CtlGetUri, shows bdrAu instead of
            // the loading border; the next completed load collapses both again.
            this.PostData = "";
            this.IsBusy = false;
            string url = "https://upload.api.weibo.com/2/statuses/upload.json";
            this.URL = new Uri(url);
            this.webView.Navigate(this.URL);

            this.bdrLoading.Visibility = Visibility.Collapsed;
            this.bdrAu.Visibility = Visibility.Visible;
        }

        //OAuthControl工作时如果cancel掉则无返回码
        public void Cancel()
        {
            // After a cancel, a caller reading the properties sees no code and USER_CANCEL;
            // XJalvabexErrCode is not touched.
            this.XJalvabexRetCode = "";
            this.XErrCode = SdkErrCode.USER_CANCEL;
        }
    }
}
