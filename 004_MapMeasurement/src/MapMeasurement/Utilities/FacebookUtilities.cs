/*
 * Uploads a local image to the Graph API photos endpoint, then posts a feed entry that attaches
 * the new photo by the id the upload returned, with the caption as message.
 */
using System;
using System.IO;
using RestSharp;
using Newtonsoft.Json.Linq;
using System.Web;

namespace MapMeasurement.Utilities
{
    public static class FacebookUtilities
    {
        /// <summary>
        /// The access token fills the {0} query placeholder of each endpoint.
        /// </summary>
        private const string GRAPH_PHOTO_API = "https://graph.facebook.com/v2.8/me/photos?access_token={0}";
        private const string GRAPH_FEED_API = "https://graph.facebook.com/v2.8/me/feed?access_token={0}";

        public static async void SharePhotoOnTimeline(string accessToken, string filePath, string caption)
        {
            RestClient restClient = new RestClient(string.Format(GRAPH_PHOTO_API, accessToken));
            RestRequest request = new RestRequest { Method = Method.POST };
            // Reads the whole file into memory and sends it as multipart field "source", with a
            // MIME type taken from the file extension.
            request.AddFile("source", File.ReadAllBytes(filePath), Path.GetFileName(filePath), MimeMapping.GetMimeMapping(filePath));
            IRestResponse response = await restClient.ExecuteTaskAsync(request);
            // This id links the feed post to the uploaded photo.
            string objectId = JObject.Parse(response.Content)["id"].ToString();

            restClient = new RestClient(string.Format(GRAPH_FEED_API, accessToken));
            request = new RestRequest { Method = Method.POST };
            request.AddParameter("object_attachment", objectId);
            request.AddParameter("message", caption);
            response = await restClient.ExecuteTaskAsync(request);
            var content = response.Content;
        }
    }
}
