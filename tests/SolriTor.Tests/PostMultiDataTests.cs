/*
 * Tests for PostMultiData: one posts a real temporary file to a local UploadService stub, one
 * passes no file, and the rest feed JSON replies straight to the parsers. Each test that can send
 * a request first points the static SdkData.UploadUri at the server it means to reach. The upload
 * test reuses one PostMultiData and one photo for both the successful post and the refused one.
 */
using System.IO;
using System.Threading.Tasks;
using SolriTor.Stubs;
using Windows.Data.Json;
using Windows.Storage;
using Xunit;

namespace SolriTor.Tests
{
    public class PostMultiDataTests
    {
        [Fact]
        public async Task TakePictureAndUpload_GivesTheNewPost_OrTheErrorWithoutAToken()
        {
            // StorageFile.GetFileFromPathAsync needs an existing file, so a few bytes are written
            // to a temporary path.
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0x0D, 0x0A, 0xFF, 0xD9 });
            // The stub is disposed at the end of this block, before the file is deleted.
            await using (UploadService service = await UploadService.StartAsync())
            {
                SdkData.UploadUri = service.BaseAddress;
                StorageFile photo = await StorageFile.GetFileFromPathAsync(path);
                var upload = new PostMultiData();

                // The text mixes non-ASCII characters and an ampersand, and the test expects it
                // back unchanged in the reply. lat 39.9 comes back as coordinates.x and _long
                // 116.4 as coordinates.y.
                UploadRetinfo post = await upload.TakePictureAndUpload(
                    new cmdUploadPic { messageText = "Grüße aus 北京 & more", acessToken = "t0k", lat = "39.9", _long = "116.4" }, photo);

                Assert.Equal("Grüße aus 北京 & more", post.text);
                Assert.Equal("Point", post.geo.type);
                Assert.Equal(39.9f, post.geo.coordinates.x);
                Assert.Equal(116.4f, post.geo.coordinates.y);
                Assert.Equal(post.id, post.idstr);

                // With no acessToken the stub answers with an error reply. Its error_code 401
                // arrives as errorId and its message as error.
                UploadRetinfo refused = await upload.TakePictureAndUpload(new cmdUploadPic { messageText = "no token" }, photo);
                Assert.Equal(401, refused.errorId);
                Assert.Equal("access_token is missing", refused.error);
            }
            File.Delete(path);
        }

        [Fact]
        public async Task TakePictureAndUpload_GivesNullWithoutARequestForNoFile()
        {
            // Nothing listens at this address, so a request would throw.
            SdkData.UploadUri = LocalServer.RefusedAddress();

            // A null file must return null before any request goes out, since a request to the
            // refused address would throw.
            Assert.Null(await new PostMultiData().TakePictureAndUpload(new cmdUploadPic { acessToken = "t0k" }, null));
        }

        [Fact]
        public void ParseUserInfo_ReadsAFilledReply_ConvertingEachValueToItsField()
        {
            // The values deliberately have the wrong JSON types: booleans and counts given as
            // strings, ids as numbers, and a second coordinate given as a string. The assertions
            // expect each to be converted to its field's type.
            UploadRetinfo r = PostMultiData.ParseUserInfo(JsonObject.Parse(@"{
                ""created_at"": ""Tue May 24 18:04:53 +0800 2011"", ""id"": 3356364456396620, ""idstr"": ""3356364456396620"",
                ""text"": ""hello"", ""favorited"": ""true"", ""truncated"": false, ""reposts_count"": ""5"",
                ""geo"": { ""type"": ""Point"", ""coordinates"": [39.9, ""116.4""] },
                ""user"": { ""id"": 1404376560, ""screen_name"": ""zaku"", ""followers_count"": 12, ""friends_count"": ""34"", ""verified"": true,
                            ""following"": false, ""verified_type"": ""x"" },
                ""badge"": { ""uc_domain"": 1, ""kuainv"": { ""level"": 2 } },
                ""visible"": { ""type"": 3, ""list_id"": 7 }
            }"));

            Assert.Equal("Tue May 24 18:04:53 +0800 2011", r.created_at);
            Assert.Equal("3356364456396620", r.id);
            Assert.Equal("3356364456396620", r.idstr);
            Assert.Equal("hello", r.text);
            Assert.True(r.favorited);
            Assert.False(r.truncated);
            Assert.Equal(5, r.reposts_count);
            Assert.Equal("Point", r.geo.type);
            Assert.Equal(39.9f, r.geo.coordinates.x);
            Assert.Equal(116.4f, r.geo.coordinates.y);
            Assert.Equal("1404376560", r.user.id);
            Assert.Equal("zaku", r.user.screen_name);
            Assert.Equal(12, r.user.followers_count);
            Assert.Equal(34, r.user.friends_count);
            Assert.True(r.user.verified);
            // A JSON false is read into this string field as "false".
            Assert.Equal("false", r.user.following);
            // The unparsable string "x" leaves the integer at 0.
            Assert.Equal(0, r.user.verified_type);
            // The top-level badge object is expected under user.badge, not on the post itself.
            Assert.Equal(1, r.user.badge.uc_domain);
            Assert.Equal(2, r.user.badge.kuainv.level);
            Assert.Equal(3, r.visible.type);
            Assert.Equal("7", r.visible.list_id);
        }

        [Fact]
        public void ParseUserInfo_LeavesTheDefaultsForJsonNulls()
        {
            UploadRetinfo r = PostMultiData.ParseUserInfo(JsonObject.Parse(@"{
                ""text"": null, ""reposts_count"": null, ""geo"": null, ""user"": null,
                ""badge"": { ""kuainv"": null }, ""visible"": null
            }"));

            Assert.Null(r.text);
            Assert.Equal(0, r.reposts_count);
            // A JSON null for geo, user or visible still yields a non-null object whose fields
            // keep their defaults.
            Assert.Null(r.geo.type);
            Assert.Null(r.user.id);
            Assert.Equal(0, r.user.badge.kuainv.level);
            Assert.Null(r.visible.list_id);
        }

        [Fact]
        public void ParseErrorInfo_ReadsTheErrorReply()
        {
            UploadRetinfo r = PostMultiData.ParseErrorInfo(JsonObject.Parse(
                @"{ ""error"": ""access_token is missing"", ""error_code"": 401, ""request"": ""/2/statuses/upload.json"" }"));

            Assert.Equal("access_token is missing", r.error);
            // error_code is read into errorId.
            Assert.Equal(401, r.errorId);
            Assert.Equal("/2/statuses/upload.json", r.request);
        }
    }
}
