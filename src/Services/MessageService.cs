/*
 * Chat client. It opens a SignalR hub connection for live notifications and uses REST calls
 * through HttpService's RestClient to list chat users, load a conversation and post a message.
 * Each REST method returns an ApiResult and turns transport failures into error results instead of
 * throwing.
 */
using DORVOVIK.Mobile.Models;
using Microsoft.AspNetCore.SignalR.Client;
using RestSharp;
using System.Collections.Generic;

namespace DORVOVIK.Mobile.Services
{
    public class MessageService : HttpService, IMessageService
    {        
        public HubConnection GetHubConnection(int userId)
        {
            string hubUrl = BaseUrl.Remove(BaseUrl.Length - 4);

            // The connection is built but not started, so the caller has to start it before it
            // receives anything.
            return new HubConnectionBuilder()
            .WithUrl($"{hubUrl}UserNotificationHub?userId={userId}")
            .Build();
        }

        public ApiResult<IEnumerable<ChatUserModel>> GetChatUsers()
        {
            var request = new RestRequest($"Chat/ChatUsers", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<ChatUserModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<ChatUserModel>>(response.ErrorMessage);
            }
            return response.Data;   
        }
        
        public ApiResult<IEnumerable<ChatMessageModel>> GetChatMessages(int recieverId)
        {
            var request = new RestRequest($"Chat/ChatMessages/{recieverId}", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<ChatMessageModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<ChatMessageModel>>(response.ErrorMessage);
            }
            return response.Data;   
        }

        public ApiResult SendMessage(int recieverId, string message)
        {
            // The member names of the anonymous object become the JSON field names of the request
            // body, so renaming these parameters changes what the server receives.
            var model = new { recieverId, message };

            var request = new RestRequest("Chat/SendMessage", Method.POST);
            request.AddJsonBody(model);

            var response = RestClient.Execute<ApiResult>(request);

            if (response.ErrorException != null)
            {
                return new ApiResult(response.ErrorMessage);
            }
            return response.Data;
        }
    }
}
