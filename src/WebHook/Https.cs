/*
 * Posts name-value pairs to an address as a form and returns the raw response body bytes,
 * disposing the client after each call.
 */
using System.Net;
using System.Collections.Specialized;

namespace WebHook
{
    public class Https
    {
        public static byte[] Post(string uri, NameValueCollection pairs)
        {
            byte[] response;
            using (WebClient client = new WebClient())
            {
                response = client.UploadValues(uri, pairs);
            }
            return response;
        }
    }
}
