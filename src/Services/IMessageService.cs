/*
 * Chat contract: a SignalR hub connection for a user id, plus listing chat users, loading messages
 * with a receiver and sending a message.
 */
using DORVOVIK.Mobile.Models;
using Microsoft.AspNetCore.SignalR.Client;
using RestSharp;
using System.Collections.Generic;

namespace DORVOVIK.Mobile.Services
{
    public interface IMessageService
    {
        HubConnection GetHubConnection(int userId);
        ApiResult<IEnumerable<ChatUserModel>> GetChatUsers();
        ApiResult<IEnumerable<ChatMessageModel>> GetChatMessages(int recieverId);
        ApiResult SendMessage(int recieverId, string message);
    }
}
