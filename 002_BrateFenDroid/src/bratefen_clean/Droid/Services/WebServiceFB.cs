/*
 * Downloads a user's square profile picture from the Facebook Graph API as raw bytes. The picture
 * size sets both width and height in the query.
 */
using BrateFen.Models;
using BrateFen.Utils;
using RestSharp;
using Android.Util;
using System.Threading.Tasks;
using AppResources;


namespace BrateFen.Services
{
    public class WebServiceFB
    {
        private const string GRAPH_FB_ENDPOINT = "https://graph.facebook.com/v2.12/";
        private const string QUERY_IMG = "/picture?type=square&width={0}&height={0}";

        public WebServiceFB()
        {
        }

        async Task<byte[]> getData(string endPoint, string query, Method method)
        {
            RestClient client = new RestClient(endPoint);
            var request = new RestRequest(query, method);
            // DownloadData is synchronous, so Task.Run moves the blocking download off the calling
            // thread.
            byte[] response = await Task.Run(() => client.DownloadData(request));
            return response;
        }


        public async Task<byte[]> getImage(User user, ImageFBSize size)
        {
            // Example: FBId "123" and a size whose numeric value is 100 give
            // "123/picture?type=square&width=100&height=100".
            string query = user.FBId + string.Format(QUERY_IMG, (int)size);

            return await getData(Constants.ServerAddress(GRAPH_FB_ENDPOINT), query, Method.GET);
        }
    }
}
