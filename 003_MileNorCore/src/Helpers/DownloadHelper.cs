/*
 * Streams a URL's response body into an .mp4 file in the given folder and returns that file's full
 * path. Any failure is reported through MessageHandler.HandleException and yields null.
 */
using System;
using System.IO;
using RestSharp;

namespace MileNor.Core.Helpers
{
    public static class DownloadHelper
    {
        public static string DownloadFile(string folder, string name, string url)
        {
            try
            {
                var client = new RestClient();
                var request = new RestRequest(url);

                // The name is passed through PlayFile.MakeValidFileName before ".mp4" is appended.
                // File.Create replaces any existing file with that name.
                var fileName = Path.Combine(folder, PlayFile.MakeValidFileName(name) + ".mp4");
                using (var writer = File.Create(fileName))
                {
                    // ResponseWriter copies the body into the file while the file is still open
                    // inside the using block.
                    request = new RestRequest(url) { ResponseWriter = responseStream =>
                    {
                        using (responseStream)
                        {
                            responseStream.CopyTo(writer);
                        }
                        return null;
                    } };
                    var response = client.DownloadData(request);
                }

                return fileName;
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException("QwikCut", "Error getting Video File from QwikCut Account: " + ex.Message, ex);
                return null;
            }
        }
    }
}
