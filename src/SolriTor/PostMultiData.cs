/*
 * Uploads one photo, with optional text and location, as a multipart POST to a remote
 * status-upload endpoint, and turns the JSON reply into an UploadRetinfo record.
 * TakePictureAndUpload first reads the whole file into memory through GetPhotoBytesAsync. It then
 * builds the form, posts it, and hands the parsed reply to ParseUserInfo on a 2xx status or to
 * ParseErrorInfo otherwise. The two parsers are static and share no state. Each starts from a
 * fresh UploadRetinfo and copies over only the keys that are present, so absent keys keep the
 * record's defaults.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Data.Json;
using Windows.Storage.Streams;


namespace SolriTor
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of uploads; each call creates and
    /// disposes its own HttpClient.
    /// </summary>
    public class PostMultiData
    {
        /// <summary>
        /// Builds a multipart form with the photo under "pic" plus optional status, access_token,
        /// lat and long parts, and posts it. Returns the parsed post on success, the parsed error
        /// (error, errorId, request) on an error status, and null when no file is given.
        /// </summary>
        public async Task<UploadRetinfo> TakePictureAndUpload( cmdUploadPic messaage, StorageFile file)
        {
            // Stays null when no file is given, which sends control past the whole upload to the
            // null return at the end.
            byte[] photoBytes = null;

            if (file != null)
            {
                photoBytes = await GetPhotoBytesAsync(file);
            }

            // GetPhotoBytesAsync never returns null, so this test only fails when file was null.
            // An empty file still yields a zero-length array and is posted as an empty pic part.
            if (photoBytes != null)
            {
                // The client is disposed when this block ends, so the response body must be read
                // inside the block, as both branches below do.
                using (HttpClient httpClient = new HttpClient())
                {

                    // PostAsync later resolves the relative path 2/statuses/upload.json against
                    // this address by standard Uri rules. SdkData.UploadUri therefore needs a
                    // trailing slash for the path to be appended rather than replace its last
                    // segment.
                    httpClient.BaseAddress = new Uri(SdkData.UploadUri);

                    // Create the HttpContent for the form to be posted.
                    MultipartFormDataContent requestContent = new MultipartFormDataContent();

                    // Add the HttpContent for the file to be uploaded (must specify a valid filename argument)
                    requestContent.Add(new System.Net.Http.ByteArrayContent(photoBytes), "pic", "filename.jpg");


                    // Each optional field is read through Length, so messageText, acessToken, lat
                    // and _long must all be non-null. An empty string leaves its part out of the
                    // form.
                    if (messaage.messageText.Length > 0)
                    {
                        // Only the status text is URL-encoded; for example "a b&c" is sent as
                        // "a+b%26c". The token and coordinates below go out exactly as given.
                        var content = new System.Net.Http.StringContent( System.Net.WebUtility.UrlEncode( messaage.messageText));
                        // Replaces the text/plain type that StringContent sets by default; the
                        // same header is set on every text part.
                        content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded");
                        // The second argument is the form field name the server sees. Unlike the
                        // pic part, the text parts carry no filename.
                        requestContent.Add(content, "status");
                    }

                    if (messaage.acessToken.Length > 0)
                    {
                        var content = new System.Net.Http.StringContent(messaage.acessToken);
                        content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded");
                        requestContent.Add(content, "access_token");
                    }

                    if (messaage.lat.Length > 0)
                    {
                        var content = new System.Net.Http.StringContent(messaage.lat);
                        content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded");
                        requestContent.Add(content, "lat");
                    }

                    if ( messaage._long.Length > 0)
                    {
                        var content = new System.Net.Http.StringContent(messaage._long);
                        content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded");
                        requestContent.Add(content, "long");
                    }

                    // Send the form data to the remote service.
                    HttpResponseMessage respones = null;

                    try
                    {
                        // Network and timeout failures are rethrown unchanged, so the caller must
                        // handle them. HTTP-level failures end in the parsed error.
                        respones = await httpClient.PostAsync("2/statuses/upload.json", requestContent);
                    }
                    catch(Exception)
                    {
                        // The bare throw keeps the original stack trace of the network or timeout
                        // exception.
                        throw;
                    }

                    // Only a 2xx status is parsed into a post record. Any other status goes
                    // through the error parser, and callers tell a failure by its errorId and error.
                    if (respones.IsSuccessStatusCode)
                    {
                        // Both branches read the body the same way; only the parser chosen
                        // afterwards differs.
                        var responseString = await respones.Content.ReadAsStringAsync();
                        // A body that is not a JSON object makes Parse throw, and nothing in this
                        // method catches it. A non-JSON reply, even on an error status, therefore
                        // reaches the caller as an exception rather than as a parsed error.
                        JsonObject jr = JsonObject.Parse(responseString);
                        // A 2xx body is treated as the created post and copied field by field into
                        // a new record.
                        return ParseUserInfo(jr);
                    }
                    else
                    {
                        var responseString = await respones.Content.ReadAsStringAsync();
                        JsonObject jr = JsonObject.Parse(responseString);
                        // The record returned here has only error, request and errorId filled in;
                        // the post fields stay at their defaults.
                        return ParseErrorInfo(jr);
                     }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the whole file into one byte array: it opens the file for reading, loads every
        /// byte from offset 0 into a DataReader and copies them out. The buffer is sized from
        /// stream.Size, so a file of 0 bytes gives an empty array, not null.
        /// </summary>
        public async Task<byte[]> GetPhotoBytesAsync(StorageFile file)
        {
            IRandomAccessStream stream = await file.OpenAsync(FileAccessMode.Read);

            var reader = new DataReader(stream.GetInputStreamAt(0));

            // LoadAsync must finish before ReadBytes, which copies only from what has already been
            // loaded into the reader's buffer.
            await reader.LoadAsync((uint)stream.Size);

            byte[] bytes = new byte[stream.Size];
            // ReadBytes takes exactly bytes.Length bytes, which matches the count loaded above.
            reader.ReadBytes(bytes);
            // The reader is disposed before the stream it was built over.
            reader.Dispose();
            stream.Dispose();

            return bytes;
        }

        /// <summary>
        /// Maps the three error keys into a new record. A missing key leaves its field at the
        /// record's default, so {"error":"x","error_code":5} gives error "x", errorId 5 and an
        /// unset request.
        /// </summary>
        public static UploadRetinfo ParseErrorInfo(JsonObject jr)
        {
            UploadRetinfo r = new UploadRetinfo();

            if (jr.ContainsKey("error"))
            {
                r.error = JsonConVert.JValue2String(jr["error"]);
            }
            if (jr.ContainsKey("request"))
            {
                r.request = JsonConVert.JValue2String(jr["request"]);
            }
            if (jr.ContainsKey("error_code"))
            {
                r.errorId = JsonConVert.JValue2Int(jr["error_code"]);
            }
            // Returned even when none of the three keys exist, in which case every field holds its
            // default.
            return r;
        }

        /// <summary>
        /// Maps a posted status into a new record, one optional key at a time. Each field is
        /// written only when its key exists, so a reply without text leaves r.text at its default.
        /// Nested geo, user, badge and visible objects are entered only when present and not JSON
        /// null. The nested fields they write belong to objects that r must already hold, since
        /// this method creates none of them.
        /// </summary>
        public static UploadRetinfo ParseUserInfo(JsonObject jr)
        {
            UploadRetinfo r = new UploadRetinfo();
            if (jr.ContainsKey("created_at"))
            {
                r.created_at = JsonConVert.JValue2String(jr["created_at"]);
            }
            if (jr.ContainsKey("id"))
            {
                // The id keys are read through JValue2String, so their text form depends on how
                // that helper renders the JSON value.
                r.id = JsonConVert.JValue2String(jr["id"]);
            }
            if (jr.ContainsKey("mid"))
            {
                r.mid = JsonConVert.JValue2String(jr["mid"]);
            }
            if (jr.ContainsKey("idstr"))
            {
                r.idstr = JsonConVert.JValue2String(jr["idstr"]);
            }
            if (jr.ContainsKey("text"))
            {
                r.text = JsonConVert.JValue2String(jr["text"]);
            }

            if (jr.ContainsKey("source"))
            {
                r.source = JsonConVert.JValue2String(jr["source"]);
            }

            if (jr.ContainsKey("favorited"))
            {
                // favorited and truncated go through the Boolean helper, unlike the string fields
                // above.
                r.favorited = JsonConVert.JValue2Bool(jr["favorited"]);
            }

            if (jr.ContainsKey("truncated"))
            {
                r.truncated = JsonConVert.JValue2Bool(jr["truncated"]);
            }

            if (jr.ContainsKey("in_reply_to_status_id"))
            {
                r.in_reply_to_status_id = JsonConVert.JValue2String(jr["in_reply_to_status_id"]);
            }

            if (jr.ContainsKey("in_reply_to_user_id"))
            {
                r.in_reply_to_user_id = JsonConVert.JValue2String(jr["in_reply_to_user_id"]);
            }

            if (jr.ContainsKey("in_reply_to_screen_name"))
            {
                r.in_reply_to_screen_name = JsonConVert.JValue2String(jr["in_reply_to_screen_name"]);
            }

            if (jr.ContainsKey("thumbnail_pic"))
            {
                r.thumbnail_pic = JsonConVert.JValue2String(jr["thumbnail_pic"]);
            }

            if (jr.ContainsKey("bmiddle_pic"))
            {
                r.bmiddle_pic = JsonConVert.JValue2String(jr["bmiddle_pic"]);
            }

            if (jr.ContainsKey("original_pic"))
            {
                r.original_pic = JsonConVert.JValue2String(jr["original_pic"]);
            }
            //GEO  可以为空
            if (jr.ContainsKey("geo"))
            {
                // Calling GetObject on a JSON null throws, so a null geo is filtered out first and
                // leaves r.geo untouched.
                if (jr["geo"].ValueType != JsonValueType.Null)
                {
                    JsonObject joGeo = jr["geo"].GetObject();
                    if (joGeo != null)
                    {
                        if (joGeo.ContainsKey("type"))
                        {
                            // Writing r.geo.type needs r.geo to be an existing object, because
                            // this method never creates it.
                            r.geo.type = JsonConVert.JValue2String(joGeo["type"]);
                        }

                        if (joGeo.ContainsKey("coordinates"))
                        {
                            JsonArray coordinates = joGeo["coordinates"].GetArray();
                            // Fewer than two entries leave both coordinates unchanged, and entries
                            // past the second are ignored. For example, [1.5, 2.5] gives x 1.5 and
                            // y 2.5.
                            if (coordinates.Count >= 2)
                            {
                                IJsonValue jsonx = coordinates[0];
                                IJsonValue jsony = coordinates[1];

                                r.geo.coordinates.x = JsonConVert.JValue2Float(jsonx);
                                r.geo.coordinates.y = JsonConVert.JValue2Float(jsony);
                            }
                        }
                    }
                }
            }

            //////////用户信息
            if (jr.ContainsKey("user"))
            {
                // Same null filter as geo; past it, the user object's keys are copied one by one
                // into r.user.
                if (jr["user"].ValueType != JsonValueType.Null)
                {
                    JsonObject joUser = jr["user"].GetObject();
                    if (joUser.ContainsKey("id"))
                    {
                        r.user.id = JsonConVert.JValue2String(joUser["id"]);
                    }

                    if (joUser.ContainsKey("idstr"))
                    {
                        r.user.idstr = JsonConVert.JValue2String(joUser["idstr"]);
                    }

                    if (joUser.ContainsKey("screen_name"))
                    {
                        r.user.screen_name = JsonConVert.JValue2String(joUser["screen_name"]);
                    }

                    if (joUser.ContainsKey("name"))
                    {
                        r.user.name = JsonConVert.JValue2String(joUser["name"]);
                    }

                    if (joUser.ContainsKey("province"))
                    {
                        r.user.province = JsonConVert.JValue2String(joUser["province"]);
                    }

                    if (joUser.ContainsKey("city"))
                    {
                        r.user.city = JsonConVert.JValue2String(joUser["city"]);
                    }
                    if (joUser.ContainsKey("location"))
                    {
                        r.user.location = JsonConVert.JValue2String(joUser["location"]);
                    }
                    if (joUser.ContainsKey("description"))
                    {
                        r.user.description = JsonConVert.JValue2String(joUser["description"]);
                    }
                    if (joUser.ContainsKey("url"))
                    {
                        r.user.url = JsonConVert.JValue2String(joUser["url"]);
                    }
                    if (joUser.ContainsKey("profile_image_url"))
                    {
                        r.user.profile_image_url = JsonConVert.JValue2String(joUser["profile_image_url"]);
                    }
                    if (joUser.ContainsKey("profile_url"))
                    {
                        r.user.profile_url = JsonConVert.JValue2String(joUser["profile_url"]);
                    }
                    if (joUser.ContainsKey("domain"))
                    {
                        r.user.domain = JsonConVert.JValue2String(joUser["domain"]);
                    }

                    if (joUser.ContainsKey("weihao"))
                    {
                        r.user.weihao = JsonConVert.JValue2String(joUser["weihao"]);
                    }
                    if (joUser.ContainsKey("gender"))
                    {
                        r.user.gender = JsonConVert.JValue2String(joUser["gender"]);
                    }
                    if (joUser.ContainsKey("followers_count"))
                    {
                        // Counts go through the integer helper, while following and
                        // allow_all_act_msg further down are kept as strings.
                        r.user.followers_count = JsonConVert.JValue2Int(joUser["followers_count"]);
                    }
                    if (joUser.ContainsKey("friends_count"))
                    {
                        r.user.friends_count = JsonConVert.JValue2Int(joUser["friends_count"]);
                    }
                    if (joUser.ContainsKey("statuses_count"))
                    {
                        r.user.statuses_count = JsonConVert.JValue2Int(joUser["statuses_count"]);
                    }
                    if (joUser.ContainsKey("favourites_count"))
                    {
                        r.user.favourites_count = JsonConVert.JValue2Int(joUser["favourites_count"]);
                    }
                    if (joUser.ContainsKey("created_at"))
                    {
                        r.user.created_at = JsonConVert.JValue2String(joUser["created_at"]);
                    }

                    if (joUser.ContainsKey("following"))
                    {
                        r.user.following = JsonConVert.JValue2String(joUser["following"]);
                    }
                    if (joUser.ContainsKey("allow_all_act_msg"))
                    {
                        r.user.allow_all_act_msg = JsonConVert.JValue2String(joUser["allow_all_act_msg"]);
                    }
                    if (joUser.ContainsKey("geo_enabled"))
                    {
                        // geo_enabled, verified, allow_all_comment and follow_me are the user
                        // flags read as Booleans.
                        r.user.geo_enabled = JsonConVert.JValue2Bool(joUser["geo_enabled"]);
                    }

                    if (joUser.ContainsKey("verified"))
                    {
                        r.user.verified = JsonConVert.JValue2Bool(joUser["verified"]);
                    }

                    if (joUser.ContainsKey("verified_type"))
                    {
                        r.user.verified_type = JsonConVert.JValue2Int(joUser["verified_type"]);
                    }
                    if (joUser.ContainsKey("allow_all_comment"))
                    {
                        r.user.allow_all_comment = JsonConVert.JValue2Bool(joUser["allow_all_comment"]);
                    }
                    if (joUser.ContainsKey("avatar_large"))
                    {
                        r.user.avatar_large = JsonConVert.JValue2String(joUser["avatar_large"]);
                    }
                    if (joUser.ContainsKey("verified_reason"))
                    {
                        r.user.verified_reason = JsonConVert.JValue2String(joUser["verified_reason"]);
                    }
                    if (joUser.ContainsKey("follow_me"))
                    {
                        r.user.follow_me = JsonConVert.JValue2Bool(joUser["follow_me"]);
                    }
                    if (joUser.ContainsKey("online_status"))
                    {
                        r.user.online_status = JsonConVert.JValue2Int(joUser["online_status"]);
                    }

                    if (joUser.ContainsKey("bi_followers_count"))
                    {
                        r.user.bi_followers_count = JsonConVert.JValue2Int(joUser["bi_followers_count"]);
                    }
                    if (joUser.ContainsKey("lang"))
                    {
                        r.user.lang = JsonConVert.JValue2String(joUser["lang"]);
                    }
                    if (joUser.ContainsKey("level"))
                    {
                        r.user.level = JsonConVert.JValue2Int(joUser["level"]);
                    }

                    if (joUser.ContainsKey("type"))
                    {
                        r.user.type = JsonConVert.JValue2Int(joUser["type"]);
                    }

                    if (joUser.ContainsKey("ulevel"))
                    {
                        r.user.ulevel = JsonConVert.JValue2Int(joUser["ulevel"]);
                    }
                }
            }

            // The badge is read from the top-level reply object, not from inside user, but its
            // values are written under r.user.badge. A reply with a badge and no user still writes
            // into r.user.
            if (jr.ContainsKey("badge"))
            {
                if (jr["badge"].ValueType != JsonValueType.Null)
                {
                    JsonObject joBadge = jr["badge"].GetObject();
                    if (joBadge != null)
                    {
                        if (joBadge.ContainsKey("uc_domain"))
                        {
                            r.user.badge.uc_domain = JsonConVert.JValue2Int(joBadge["uc_domain"]);
                        }

                        if (joBadge.ContainsKey("enterprise"))
                        {
                            r.user.badge.enterprise = JsonConVert.JValue2Int(joBadge["enterprise"]);
                        }

                        if (joBadge.ContainsKey("anniversary"))
                        {
                            r.user.badge.anniversary = JsonConVert.JValue2Int(joBadge["anniversary"]);
                        }

                        if (joBadge.ContainsKey("kuainv"))
                        {
                            //可以为空
                            if (joBadge["kuainv"].ValueType != JsonValueType.Null)
                            {
                                // kuainv is nested one level deeper and gets the same null filter
                                // before its level is read into r.user.badge.kuainv.
                                JsonObject joKuainv = joBadge["kuainv"].GetObject();
                                if (joKuainv != null)
                                {
                                    if (joKuainv.ContainsKey("level"))
                                    {
                                        r.user.badge.kuainv.level = JsonConVert.JValue2Int(joKuainv["level"]);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // These three counts sit at the top level of the reply and are read whether or not any
            // nested object was present.
            if (jr.ContainsKey("reposts_count"))
            {
                r.reposts_count = JsonConVert.JValue2Int(jr["reposts_count"]);
            }

            if (jr.ContainsKey("comments_count"))
            {
                r.comments_count = JsonConVert.JValue2Int(jr["comments_count"]);
            }

            if (jr.ContainsKey("attitudes_count"))
            {
                r.attitudes_count = JsonConVert.JValue2Int(jr["attitudes_count"]);
            }

            if (jr.ContainsKey("visible"))
            {
                // Absent or JSON null means r.visible keeps its defaults. Otherwise type is read
                // as an integer and list_id as a string.
                if (jr["visible"].ValueType != JsonValueType.Null)
                {
                    JsonObject joVisible = jr["visible"].GetObject();
                    if (joVisible != null)
                    {
                        if (joVisible.ContainsKey("type"))
                        {
                            r.visible.type = JsonConVert.JValue2Int(joVisible["type"]);
                        }
                        if (joVisible.ContainsKey("list_id"))
                        {
                            r.visible.list_id = JsonConVert.JValue2String(joVisible["list_id"]);
                        }
                    }
                }
            }
            // The record is returned even if no known key was present, in which case every field
            // holds its default.
            return r;
        }
    }
}
