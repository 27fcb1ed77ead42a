/*
 * Supplies the API base URL, read from the SIGNUPCOURSES_API_URL environment variable on every
 * access with a fixed fallback, and a client factory.
 */
namespace SignUpCourses.Helpers.RestClient
{
  using ModernHttpClient;
  using System;
  using System.Net.Http;

  public class RestClientHelper
  {
    public static string API_URL
    {
      get
      {
        return Environment.GetEnvironmentVariable("SIGNUPCOURSES_API_URL") ?? "http://signup.coursesapi.example:99/API/";
      }
    }

    public static HttpClient GetClient()
    {
      return new HttpClient(new NativeMessageHandler())
      {
        Timeout = new TimeSpan(0, 0, 60)
      };
    }
  }
}
