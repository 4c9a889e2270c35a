/*
 * Runs one upload end to end: starts the local upload service, points SdkData.UploadUri at it, and
 * sends the photo path, text and token from the three arguments through
 * PostMultiData.TakePictureAndUpload. It exits with 2 on a wrong argument count, 1 when the reply
 * has a nonzero errorId, and 0 after printing the new post.
 */
using System;
using System.Threading.Tasks;
using SolriTor.Stubs;
using Windows.Storage;

namespace SolriTor.Example
{
    /// <summary>
    /// Uploads a photo with a text through PostMultiData, to the upload stand-in that it starts on
    /// this machine.
    /// </summary>
    class Program
    {
        static async Task<int> Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- PHOTO TEXT TOKEN");
                return 2;
            }

            // The server is stopped when this block ends, on every return path.
            await using (UploadService service = await UploadService.StartAsync())
            {
                SdkData.UploadUri = service.BaseAddress;
                StorageFile photo = await StorageFile.GetFileFromPathAsync(args[0]);
                cmdUploadPic message = new cmdUploadPic { messageText = args[1], acessToken = args[2] };

                UploadRetinfo post = await new PostMultiData().TakePictureAndUpload(message, photo);

                if (post.errorId != 0)
                {
                    Console.WriteLine("The upload failed: " + post.error);
                    return 1;
                }
                Console.WriteLine("idstr: " + post.idstr);
                Console.WriteLine("text: " + post.text);
                Console.WriteLine("created_at: " + post.created_at);
                return 0;
            }
        }
    }
}
