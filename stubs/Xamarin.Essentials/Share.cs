// Stand-in for Xamarin.Essentials' Share: the request is handed to the phone stand-in.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        /// <summary>
        /// Set by the phone: shows the share sheet for the request.
        /// </summary>
        public static Func<ShareTextRequest, Task> Handler { get; set; }

        public static Task RequestAsync(ShareTextRequest request) => Handler(request);
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Uri { get; set; }
    }
}
