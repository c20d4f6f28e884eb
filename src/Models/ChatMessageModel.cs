/*
 * One chat message between two user ids, with the time it was created.
 */
using System;

namespace DORVOVIK.Mobile.Models
{
    public class ChatMessageModel
    {
        public int SenderId { get; set; }
        public int RecieverId { get; set; }
        public string Message { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
