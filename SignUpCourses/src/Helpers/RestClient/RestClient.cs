/*
 * Posts a body as JSON to the API and turns the JSON reply into T. The URL is API_URL followed by
 * the method path, and a token, when not blank, goes into the Authorization header as given. An
 * exception thrown while sending, reading or deserializing is published through MessagingCenter
 * under "CRM" and becomes default(T), which is null for reference types.
 */
namespace SignUpCourses.Helpers.RestClient
{
  using ModernHttpClient;
  using Newtonsoft.Json;
  using System;
  using System.Net.Http;
  using System.Net.Http.Headers;
  using System.Text;
  using System.Threading.Tasks;
  using Xamarin.Forms;

  public class RestClient<T>
  {
    public async Task<T> PostDataAsync(object body, string methodUrl, string token = null)
    {
      HttpRequestMessage requestMessage = new HttpRequestMessage()
      {
        RequestUri = new Uri(RestClientHelper.API_URL + methodUrl),
        Method = HttpMethod.Post
      };
      requestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
      if (!string.IsNullOrWhiteSpace(token))
        requestMessage.Headers.Add("Authorization", token);
      string s = JsonConvert.SerializeObject(body);
      requestMessage.Content = new StringContent(s, Encoding.UTF8, "application/json");
      try
      {
        using (HttpClient client = GetClient())
        using (HttpResponseMessage response = await client.SendAsync(requestMessage))
        {
          // The status code is not checked, so an error reply is deserialized the same way as a
          // success.
          return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }
      }
      catch (Exception ex)
      {
        MessagingCenter.Send<object>(ex, "CRM");
        return default (T);
      }
    }

    /// <summary>
    /// Each call makes a new client on the native handler with a 60-second timeout; the caller
    /// disposes of it.
    /// </summary>
    internal static HttpClient GetClient()
    {
      return new HttpClient(new NativeMessageHandler())
      {
        Timeout = new TimeSpan(0, 0, 60)
      };
    }
  }
}
