// Replacement for modernhttpclient: the phone's native HTTP stack is .NET's own handler here.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
