/*
 * Gathers string constants for an OAuth 2 login and for reading replies: two endpoint addresses,
 * then the names of request parameters and reply fields, grouped by region. Nothing here holds an
 * app's id, secret or token, or a user's credentials; each constant is only a name to pair with
 * such a value. Many names share one value across regions and within them, so a field's meaning
 * depends on which reply object it is read from.
 */
namespace SolriTor
{
    class oAuthJalvabexKey
    {
        #region OAuth
        /// <summary>
        /// Unlike every other constant here, AUTHORIZE and ACCESS_TOKEN are complete endpoint
        /// addresses rather than field names, so they serve as request URLs, not as keys.
        /// </summary>
        public const string AUTHORIZE = "https://api.weibo.com/oauth2/authorize";            //获取Code

        public const string ACCESS_TOKEN = "https://api.weibo.com/oauth2/access_token";          //获取Token

        /// <summary>
        /// Despite the trailing note, the value is the parameter name client_id, and the app key
        /// itself is supplied as the value paired with it. The same holds for the secret below.
        /// </summary>
        public const string OAuthClientIdKey = "client_id";  //your App Key

        public const string OAuthClientSecretKey = "client_secret";  //your App secret

        public const string OAuthRedirectUriKey = "redirect_uri";  //授权回调页，与你应用中设置的回调页一致

        public const string OAuthResponseTypeKey = "response_type"; //授权类型，此值固定为“code”

        /// <summary>
        /// The constant is only the parameter name. A caller that sends a state value has to keep
        /// it and compare it with the one echoed back on the callback, because nothing in this
        /// class stores or checks it.
        /// </summary>
        public const string OAuthStateKey = "state";  //用于保持请求和回调的状态，在回调时，会回传该参数。开发者可以用这个参数验证请求有效性，也可以记录用户请求授权页前的位置。可防止CSRF攻击

        public const string OAuthDisplayKey = "display";//授权页面类型，默认值为default

        public const string OAuthAccessTokenKey = "access_token";//OAuth Token 访问凭证,用于调用微博的开放接口

        public const string OAuthExpiresInKey = "expires_in"; //access_token的生命周期，单位是秒数

        /// <summary>
        /// Name of the field that gives the reminder period in the token reply.
        /// </summary>
        public const string OAuthRemindInKey = "remind_in";

        /// <summary>
        /// This is only the name of the reply field that carries a refresh token. Unlike many reply
        /// fields below, its value is shared with no other constant.
        /// </summary>
        public const string OAuthRefreshTokenKey = "refresh_token";

        public const string OAuthCodeKey = "code";//用于说明客户端获取Code

        public const string OAuthGrantTypeKey = "grant_type";// 登录验证类型

        /// <summary>
        /// These two are only parameter names. The actual user name and password come from the
        /// caller and are never stored in this class.
        /// </summary>
        public const string OAuthUserNameKey = "username";//OAuth 用户名
        public const string OAuthPasswordKey = "password";//OAuth 密码

        public const string OAuthuid = "uid";//OAuthuid

        #endregion


        #region  Upload

        /// <summary>
        /// Same value as UploadUsercreated_atKey. Per the notes, this one is the post's time and
        /// the other is the registration time inside the nested user object.
        /// </summary>
        public const string Uploadcreated_atKey = "created_at";//微博创建返回时间格式 "created_at": "Tue May 24 18:04:53 +0800 2011",

        /// <summary>
        /// UploadidKey, UploaduseridKey, EndSessionidKey and EndSessionstatus_idKey all equal id,
        /// and the two idstr names are equal too. Constants with equal values cannot label two
        /// cases of one switch, which the compiler rejects as duplicate labels, nor serve as two
        /// distinct keys in one dictionary.
        /// </summary>
        public const string UploadidKey = "id";//微博ID

        public const string UploadmidKey = "mid";//微博MID

        public const string UploadidstrKey = "idstr";//字符串型的微博ID

        public const string UploadtextKey = "text"; //微博信息内容

        public const string UploadsourceKey = "source";// 微博来源

        public const string UploadfavoritedKey = "favorited"; //是否已收藏，true：是，false：否

        public const string UploadtruncatedKey = "truncated"; //是否被截断，true：是，false：否

        public const string Uploadin_reply_to_status_idKey = "in_reply_to_status_id"; //（暂未支持）回复ID

        public const string Uploadin_reply_to_user_idKey = "in_reply_to_user_id"; //（暂未支持）回复人UID

        public const string Uploadin_reply_to_screen_nameKey = "in_reply_to_screen_name"; //（暂未支持）回复人昵称

        public const string Uploadthumbnail_picKey = "thumbnail_pic"; // 微博缩略图

        public const string Uploadbmiddle_picKey = "bmiddle_pic"; // 中型图片

        public const string Uploadoriginal_picKey = "original_pic"; // 原始图片

        public const string UploadgeoKey = "geo"; //地理信息字段

        /// <summary>
        /// Three constants equal type: this one, UploadusertypeKey and Uploadvisible_typeKey. Only
        /// the object each is read from separates them.
        /// </summary>
        public const string UploadtypeKey = "type";//类型

        public const string UploadcoordinatesKey = "coordinates"; //坐标

        /// <summary>
        /// Names a nested object. Per the notes, the author fields that follow are looked up inside
        /// it rather than at the top level of the post.
        /// </summary>
        public const string UploaduserKey = "user";  //微博作者信息字段

        public const string UploaduseridKey = "id"; //id

        public const string UploaduseridstrKey = "idstr"; //字符串型的用户UID

        public const string Uploadscreen_nameKey = "screen_name"; //微博昵称

        public const string UploadnameKey = "name"; //友好显示名称

        public const string UploadprovinceKey = "province"; //用户所在省级ID

        public const string UploadcityKey = "city"; //用户所在城市ID

        public const string UploadlocationKey = "location"; //用户所在地

        public const string UploaddescriptionKey = "description"; //用户个人描述

        public const string UploadurlKey = "url"; //用户博客地址

        public const string Uploadprofile_image_urlKey = "profile_image_url"; //用户头像地址（中图），50×50像素

        public const string Uploadprofile_urlKey = "profile_url"; //用户的微博统一URL地址

        public const string UploaddomainKey = "domain"; //用户的个性化域名

        public const string UploadweihaoKey = "weihao"; //用户的微号

        public const string UploadgenderKey = "gender"; //性别，m：male,f:female;n:unknown

        public const string Uploadfollowers_countKey = "followers_count"; //粉丝数

        public const string Uploadfriends_countKey = "friends_count"; //关注数

        public const string Uploadstatuses_countKey = "statuses_count"; //微博数

        public const string Uploadfavourites_countKey = "favourites_count"; //收藏数

        public const string UploadUsercreated_atKey = "created_at"; // 用户创建（注册）时间

        public const string UploadfollowingKey = "following"; //暂未支持

        public const string Uploadallow_all_act_msgKey = "allow_all_act_msg";//是否允许所有人给我发私信 true：允许所有人给我发私信 false：不允许所用人给我发私信

        public const string Uploadgeo_enabledKey = "geo_enabled"; //是否允许标识用户的地理位置 true：是 false：否

        public const string UploadverifiedKey = "verified"; // 加V标示，是否微博认证用户 true：是，false：否

        public const string Uploadverified_typeKey = "verified_type"; //暂未支持

        public const string Uploadallow_all_commentKey = "allow_all_comment";     //是否允许所有人对当前用户的微博进行评论

        public const string Uploadavatar_largeKey = "avatar_large"; //大头像地址

        public const string Uploadverified_reasonKey = "verified_reason";     //认证原因

        public const string Uploadfollow_meKey = "follow_me";     //该用户是否关注当前登录用户，true：是，false：否

        public const string Uploadonline_statusKey = "online_status";     //用户的在线状态，0：不在线、1：在线

        public const string Uploadbi_followers_countKey = "bi_followers_count";     //互粉数

        public const string UploadlangKey = "lang"; //用户当前的语言版本，如：zh-cn（简体中文）、zh-tw（繁体中文）、en（英语）

        public const string UploadlevelKey = "level"; //暂未支持

        public const string UploadusertypeKey = "type";     //暂未支持

        public const string UploadulevelKey = "ulevel";     //暂未支持

        public const string UploadbadgeKey = "badge";     //用户徽章

        public const string UploadkuainvKey = "kuainv";

        /// <summary>
        /// Same value as UploadlevelKey, so the two can only be told apart by the object they are
        /// read from.
        /// </summary>
        public const string Uploadkuainv_levelKey = "level";

        public const string Uploaduc_domainKey = "uc_domain";     //用户的个性化域名

        public const string UploadenterpriseKey = "enterprise";     //暂未支持

        public const string UploadanniversaryKey = "anniversary"; //暂未支持

        public const string Uploadreposts_countKey = "reposts_count";     //转发数

        public const string Uploadcomments_countKey = "comments_count";     //评论数

        public const string UploadmlevelKey = "mlevel";

        public const string Uploadattitudes_countKey = "attitudes_count";     //表态数

        /// <summary>
        /// Names an object, not a number. Read Uploadvisible_typeKey inside it first; per the
        /// notes, list_id carries the group when that type is 3.
        /// </summary>
        public const string UploadvisibleKey = "visible";     //微博的可见性及指定可见分组信息。该 object 中 type 取值，0：普通微博，1：私密微博，3：指定分组微博，4：密友微博；list_id为分组的组号

        public const string Uploadvisible_typeKey = "type"; //指定可见分组信息字段

        public const string Uploadlist_idKey = "list_id"; //为分组的组号

        /// <summary>
        /// errorKey, error_codeKey and requestKey lack the region prefix that the other names in
        /// this region carry, so their names alone do not tie them to the upload reply.
        /// </summary>
        public const string errorKey = "error";     //错误详情 Error Message

        public const string error_codeKey = "error_code";     //错误代码 Error Code

        public const string requestKey = "request";     //请求地址 Request URL


        #endregion

        #region EndSession

        /// <summary>
        /// This region repeats many Upload names with identical values, so either set reads the
        /// same fields. Changing one constant's value leaves its twin unchanged.
        /// </summary>
        public const string EndSessionidKey = "id";     //用户UID

        public const string EndSessionscreen_nameKey = "screen_name";     // 微博昵称

        public const string EndSessionnameKey = "name";     //友好显示名称

        public const string EndSessionprovinceKey = "province";     //用户所在省级ID

        public const string EndSessioncityKey = "city";     // 用户所在城市ID

        public const string EndSessionlocationKey = "location";     //用户所在地

        public const string EndSessiondescriptionKey = "description";     //用户个人描述

        public const string EndSessionurlKey = "url"; //用户博客地址

        public const string EndSessionprofile_image_urlKey = "profile_image_url";     //用户头像地址（中图），50×50像素

        public const string EndSessiondomainKey = "domain";     //用户的个性化域名

        public const string EndSessiongenderKey = "gender";     //性别，m：男、f：女、n：未知

        public const string EndSessionfollowers_countKey = "followers_count";     //粉丝数

        public const string EndSessionfriends_countKey = "friends_count";     //关注数

        public const string EndSessionstatuses_countKey = "statuses_count";     //微博数

        public const string EndSessionfavourites_countKey = "favourites_count";     //收藏数

        public const string EndSessioncreated_atKey = "created_at";     // 用户创建（注册）时间

        public const string EndSessionfollowingKey = "following";     //暂未支持

        public const string EndSessionallow_all_act_msgKey = "allow_all_act_msg";     //是否允许所有人给我发私信，true：是，false：否

        public const string EndSessiongeo_enabledKey = "geo_enabled";     //是否允许标识用户的地理位置，true：是，false：否

        public const string EndSessionverifiedKey = "verified";     //是否是微博认证用户，即加V用户，true：是，false：否

        /// <summary>
        /// Per the notes, this names a nested object holding the user's latest post, and the status
        /// fields after it are read inside that object.
        /// </summary>
        public const string EndSessionstatusKey = "status";     // 用户最新一条微博

        /// <summary>
        /// Equals EndSessioncreated_atKey. Inside the status object it is the post's time, and at
        /// the user level it is the registration time.
        /// </summary>
        public const string EndSessionstatus_created_atKey = "created_at";     //微博创建时间

        /// <summary>
        /// Equals EndSessionidKey, the user id. Which one is meant depends on whether the status
        /// object or the user object is being read.
        /// </summary>
        public const string EndSessionstatus_idKey = "id";     //微博ID

        public const string EndSessiontextKey = "text"; //微博信息内容

        public const string EndSessionsourceKey = "source";     // 微博来源

        public const string EndSessionfavoritedKey = "favorited"; //是否已收藏，true：是，false：否

        public const string EndSessiontruncatedKey = "truncated"; //是否被截断，true：是，false：否

        public const string EndSessionin_reply_to_status_idKey = "in_reply_to_status_id";     //（暂未支持）回复ID

        public const string EndSessionin_reply_to_user_idKey = "in_reply_to_user_id";     // （暂未支持）回复人UID

        public const string EndSessionin_reply_to_screen_nameKey = "in_reply_to_screen_name";     //（暂未支持）回复人昵称

        public const string EndSessiongeoKey = "geo"; //地理信息字段

        public const string EndSessionmidKey = "mid";     //微博MID

        public const string EndSessionannotationsKey = "annotations";     //暂未支持

        public const string EndSessionreposts_countKey = "reposts_count";     //转发数

        public const string EndSessioncomments_countKey = "comments_count";     //评论数

        public const string EndSessionallow_all_commentKey = "allow_all_comment";     //是否允许所有人对当前用户的微博进行评论，true：是，false：否

        public const string EndSessionavatar_largeKey = "avatar_large";     //大头像地址

        public const string EndSessionverified_reasonKey = "verified_reason";     //认证原因

        public const string EndSessionfollow_meKey = "follow_me";     //该用户是否关注当前登录用户，true：是，false：否

        public const string EndSessiononline_statusKey = "online_status";     //用户的在线状态，0：不在线、1：在线

        /// <summary>
        /// The constants are reached through the class name. The class has no methods and no state.
        /// </summary>
        public const string EndSessionbi_followers_countKey = "bi_followers_count";     //互粉数

        #endregion
    }
}
