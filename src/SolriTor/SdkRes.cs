/*
 * Declares the plain data types and enumerations the SDK passes around: result and error holders,
 * the token holder and upload command, response shapes whose field names follow the service's JSON
 * keys, and static configuration in SdkData. No type here has behavior beyond field initializers.
 * OAuthControl reads SdkData.AppKey and SdkData.RedirectUri and writes ResponseTypeEnum,
 * GrantTypeEnum and DisplayEnum names into the authorize query through ToString, so renaming an
 * enum member changes the text sent to the server.
 */
using Windows.UI.Xaml.Data;
using Windows.System;

using Windows.UI.Xaml;
using System.Net.Http;
using Windows.Storage.Streams;
using System.IO;

namespace SolriTor
{
    /// <summary>
    /// errCode defaults to 0, which is SdkErrCode.SUCCESS, stream starts null and content empty, so
    /// a new instance's errCode reads as SUCCESS until assigned.
    /// </summary>
    public class SdkResponse
    {
        //错误码
        public SdkErrCode errCode;
        //服务器返回的错误码，具体的错误码根据接口的不同而不同。如发送微博时返回的错误码查看这里http://open.weibo.com/wiki/2/statuses/update
        public string specificCode;
        //SdkErrCode值为0或1时，可通过该属性获得请求的返回结果stream
        public Stream stream;
        //SdkErrCode为大于1的数时，可查看该属性知道具体错误信息
        public string content = "";
    }

    /// <summary>
    /// specificCode and errMessage start empty rather than null, so they can be compared or
    /// concatenated without a null check; errCode likewise defaults to SUCCESS.
    /// </summary>
    public class SdkAuthError
    {
        //错误码
        public SdkErrCode errCode;

        //服务器返回的错误码，具体的错误码根据接口的不同而不同。如获取未授权的UserTimeline时返回的错误码查看这里http://open.weibo.com/wiki/%E9%94%99%E8%AF%AF%E7%A0%81%E8%AF%B4%E6%98%8E
        public string specificCode = "";

        //错误信息
        public string errMessage = "";
    }

    //授权成功后返回的结果，通过该结果可以获得新浪微博Uid和ScreenName等重要信息
    //当AuthOption 是OUATH2.0时 不需要提供accessTokenSecret  直接使用acessToken
    //当AuthOption 是OUATHb1.0时 需要提供accessTokenSecret  最终拿到acessToken+accessTokenSecret
    public class SdkAuthRes
    {
        /// <summary>
        /// All three strings start empty; OAuthControl's XResToken field starts null, so an
        /// instance has to be created before these can be filled.
        /// </summary>
        public string userId = "";
        public string acessToken = "";
        public string acessTokenSecret = "";
    }

    //获取Token
    public class SdkCmdBase
    {
        /// <summary>
        /// The access token carried by derived command types such as cmdUploadPic, empty by
        /// default.
        /// </summary>
        public string acessToken="";

    }

    //发送带图片的微博
    public class cmdUploadPic:SdkCmdBase
    {
        public string messageText="";
        public string lat="";
        /// <summary>
        /// Named with a leading underscore because long is a C# keyword; lat and _long are held as
        /// strings, so any numeric conversion happens wherever they are sent.
        /// </summary>
        public string _long="";
    }

    //发送微博后返回的结果
    //http://open.weibo.com/wiki/2/statuses/update
    public class UploadRetinfo
    {
        /// <summary>
        /// errorId, error and request start as 0 and empty; the remaining response fields default
        /// to null, 0 or false until filled.
        /// </summary>
        public int errorId = 0;
        public string error = string.Empty;
        public string request = string.Empty;
        public string created_at;
        public string id;
        public string mid;
        public string idstr;
        public string text;
        public string source;
        public bool favorited;
        public bool truncated;
        public string in_reply_to_status_id;
        public string in_reply_to_user_id;
        public string in_reply_to_screen_name;
        public string thumbnail_pic;
        public string bmiddle_pic;
        public string original_pic;
        public int reposts_count;
        public int comments_count;
        public int attitudes_count;
        public int mlevel;
        /// <summary>
        /// Nested objects are allocated up front, so on a new instance geo.coordinates.x,
        /// user.badge.kuainv.level and visible.type can be read without a null check; whatever
        /// fills the object may still replace them.
        /// </summary>
        public Geoinfo geo = new Geoinfo();
        public Userinfo user = new Userinfo();
        public visibleinfo visible = new visibleinfo();

        public class Geoinfo
        {
            //type有unkown（未知），Point（点，显示经纬度信息），Poi（地址池信息，显示ID） 
            public string type { get; set; }
            public coordinatesinfo coordinates = new coordinatesinfo();
            public class coordinatesinfo
            {
                /// <summary>
                /// Coordinates are single-precision floats, so values with more than about seven
                /// significant digits lose precision.
                /// </summary>
                public float x;
                public float y;
            }
        }

        //http://open.weibo.com/wiki/Legacy:Account/profile/basic
        public class Userinfo
        {
            public string id;
            public string idstr;
            public string screen_name;
            public string name;
            public string province;
            public string city;
            public string location;
            public string description;
            public string url;
            public string profile_image_url;
            public string profile_url;
            public string domain;
            public string weihao;
            public string gender;
            public int followers_count;
            public int friends_count;
            public int statuses_count;
            public int favourites_count;
            public string created_at;
            /// <summary>
            /// following and allow_all_act_msg are strings here while similar flags such as
            /// geo_enabled are bools, so code filling this class must supply text for those two.
            /// </summary>
            public string following;
            public string allow_all_act_msg;
            public bool geo_enabled;
            public bool verified;
            public int verified_type;
            public bool allow_all_comment;
            public string avatar_large;
            public string verified_reason;
            public bool follow_me;
            public int online_status;
            public int bi_followers_count;
            public string lang;
            public int level;
            public int type;
            public int ulevel;
            /// <summary>
            /// badge and its kuainv child are pre-allocated the same way as the outer nested
            /// objects.
            /// </summary>
            public Badgeinfo badge = new Badgeinfo();
            public class Badgeinfo
            {
                public int uc_domain;
                public int enterprise;
                public int anniversary;
                public Kuainvinfo kuainv = new Kuainvinfo();
                public class Kuainvinfo
                {
                    public int level;
                }
            }
        }
        public class visibleinfo
        {
            public int type;
            public string list_id;
        }
    }

    //授权成功后返回的结果
    public class EndSessionInfo
    {
        //错误码
        public int errorId;

        //用户UID（int64）
        //Code返回
        public string id;

        //微博昵称
        public string screen_name;

        //友好显示名称
        public string name;

        //用户所在省级ID
        public string province;

        //用户所在城市ID
        public string city;

        //用户所在地
        public string location;

        //用户个人描述
        public string description;

        //用户博客地址
        public string url;

        //用户头像地址，50×50像素
        public string profile_image_url;

        //用户的个性化域名
        public string domain;

        //性别，m：男、f：女、n：未知
        public string gender;

        //粉丝数
        public int followers_count;

        //关注数
        public int friends_count;

        //微博数
        public int statuses_count;

        //收藏数
        public int favourites_count;

        //用户创建(注册)时间
        public string created_at;

        //暂未支持
        public string following;

        //是否允许所有人给我发私信，true：是，false：否
        public string allow_all_act_msg;

        //是否允许标识用户的地理位置，true：是，false：否
        public bool geo_enabled;

        //是否是微博认证用户，即加V用户，true：是，false：否
        public bool verified;

        //暂未支持
        public bool allow_all_comment;

        //大头像地址
        public string avatar_large;

        //认证原因
        public string verified_reason;

        //该用户是否关注当前登录用户，true：是，false：否
        public bool follow_me;

        //用户的在线状态，0：不在线、1：在线
        public int online_status;

        //用户的互粉数
        public int bi_followers_count;

        //返回的错误信息
        public string error = string.Empty;

        //返回值Json契约
        public string request = string.Empty;

        //频繁登陆时（假如少于1小时登陆过3次以上）会返回某一次登陆时用户的最后一条微博
        public statusinfo status = new statusinfo();
        /// <summary>
        /// statusinfo repeats the status shape with its own nested Geoinfo; favorited and truncated
        /// are strings here, whereas UploadRetinfo declares them bool.
        /// </summary>
        public class statusinfo
        {
            //字符串型的微博ID
            public string created_at;

            //微博ID
            public string id;
            public string text;
            public string source;
            public string favorited;
            public string truncated;
            public string in_reply_to_status_id;
            public string in_reply_to_user_id;
            public string in_reply_to_screen_name;
            public string mid;
            public int reposts_count;
            public int comments_count;

            //地理信息结构体
            public Geoinfo geo = new Geoinfo();
            public class Geoinfo
            {
                //type有unkown（未知），Point（点，显示经纬度信息），Poi（地址池信息，显示ID） 
                public string type { get; set; }
                /// <summary>
                /// Pre-allocated like the other nested objects, so status.geo.coordinates is
                /// non-null on a new EndSessionInfo.
                /// </summary>
                public coordinatesinfo coordinates = new coordinatesinfo();
                public class coordinatesinfo
                {
                    public float x;
                    public float y;
                }
            }
        }
    }
    //参考：http://open.weibo.com/wiki/%E6%8E%88%E6%9D%83%E6%9C%BA%E5%88%B6%E8%AF%B4%E6%98%8E
    public enum GrantTypeEnum
    {
        /// <summary>
        /// Member names are written verbatim into the grant_type query parameter by CtlGetUri, so
        /// their exact spelling is part of the request.
        /// </summary>
        authorization_code,   //当其取值为authorization_code时，后续流程参考 Authorization_Code模式 流程说明。  
        password,   //当其取值为password，后续流程参考 Password模式 流程说明。  
        refresh_token//当其取值为refresh_token时，后续流程参考 使用refresh_token刷新access_token 流程说明。 
    }

    //参考：http://open.weibo.com/wiki/%E6%8E%88%E6%9D%83%E6%9C%BA%E5%88%B6%E8%AF%B4%E6%98%8E
    public enum ResponseTypeEnum
    {
        /// <summary>
        /// CtlGetUri passes only code, giving response_type=code.
        /// </summary>
        code,  //当其取值为code时，后续流程参考 Authorization_Code模式 流程说明。  
        token //当其取值为token时，后续流程参考 Implicit_Grant模式流程说明。  
    }
    //http://open.weibo.com/wiki/%E7%B3%BB%E7%BB%9F%E9%94%99%E8%AF%AF%E7%A0%81
    public enum ErrorSource
    {
        /// <summary>
        /// The members take the implicit values 0 to 3; the numeric ranges beside them describe
        /// server codes and are not the enum's own values.
        /// </summary>
        Unknown,//<=0

        Internet,//参数问题 1000-1999

        Server,//服务器业务问题 2000-2999

        System,//服务器系统问题 4000-4999
    }

    //授权类型枚举
    public enum EumAuth
    {
        /// <summary>
        /// SdkData.AuthOption selects between these and defaults to OAUTH2_0.
        /// </summary>
        OAUTH1_0,//利用从拿到code换token的oauth1.0模式
        OAUTH2_0,//利用3方提供token的oauth2.0模式
    }

    public enum DisplayEnum
    {
        /// <summary>
        /// ToString keeps the capitalization, so Default is sent as display=Default.
        /// </summary>
        Default, //默认显示页面一般为 web。
        Mobile, //手机专用版页面，同mobile。  
        Popup, //弹出版页面，用于登录和授权框。  
        Wap12, //wap1.2页面。  
        Wap20,//wap2.0页面。  
        Js, //js-sdk专用页面。  
        Apponweibo,//web封装版（off-site OAuth 登录）。  
    }
    //标识返回的SDK错误码
    public enum SdkErrCode
    {
        /// <summary>
        /// Only XPARAM_ERR has an explicit value; the rest count up from 0, giving SUCCESS 0,
        /// NET_UNUSUAL 1, SERVER_ERR 2, TIMEOUT 3 and USER_CANCEL 4. OAuthControl uses XPARAM_ERR
        /// as its not-started state and USER_CANCEL after Cancel.
        /// </summary>
        XPARAM_ERR = -1,//XPARAM检测异常
        SUCCESS,//成功
        NET_UNUSUAL,//联网异常  
        SERVER_ERR,//服务器返回异常  
        TIMEOUT,//请求超时  
        USER_CANCEL,//用户取消  
    }

    public class SdkData
    {
        /// <summary>
        /// AppKey is null until set; CtlGetUri adds it unescaped as client_id, and a null value
        /// renders as an empty one.
        /// </summary>
        public static string AppKey { get; set; }
        public static string AppSecret { get; set; }
        //授权类型标识
        public static EumAuth AuthOption = EumAuth.OAUTH2_0;
        //回调URL
        public static string RedirectUri = "";
        /// <summary>
        /// CtlCheckToken builds its own full upload address rather than reading this base address.
        /// </summary>
        public static string UploadUri = "https://upload.api.weibo.com/"; //the service's address for photo uploads, read by PostMultiData
    }

}
