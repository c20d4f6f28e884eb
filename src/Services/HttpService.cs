/*
 * Gives each service instance its own RestClient pointed at BaseUrl. A JWT authenticator is added
 * only if App.UserToken holds a token when the service is constructed, so a later sign-in does not
 * reach instances that already exist.
 */
using RestSharp.Authenticators;
using RestSharp;
using System;

namespace DORVOVIK.Mobile.Services
{
    public class HttpService
    {
        internal readonly IRestClient RestClient;
        public static string BaseUrl => Environment.GetEnvironmentVariable("API_BASE_URL") ?? "http://203.0.113.10:8050/api/";

        public HttpService()
        {
            RestClient = new RestClient(BaseUrl);
            if (App.UserToken != null && !string.IsNullOrEmpty(App.UserToken.Token))
            {
                RestClient.Authenticator = new JwtAuthenticator(App.UserToken.Token);
            }
        }
    }
}
