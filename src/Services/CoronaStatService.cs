/*
 * Fetches world statistics with one GET to the CoronaStatWorld endpoint, using the RestClient that
 * HttpService sets up, and always hands back an ApiResult instead of throwing.
 */
using DORVOVIK.Mobile.Models;
using RestSharp;
using System.Collections.Generic;

namespace DORVOVIK.Mobile.Services
{
    public class CoronaStatService : HttpService, ICoronaStatService
    {
        public ApiResult<IEnumerable<CoronaStatWorldModel>> GetWorldCoronaStats()
        {
            var request = new RestRequest("CoronaStatWorld", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<CoronaStatWorldModel>>>(request);
            // Failures that RestSharp records in ErrorException become an error ApiResult;
            // otherwise the deserialized reply is returned as is.
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<CoronaStatWorldModel>>(response.ErrorMessage);
            }
            return response.Data;
        }
    }
}
