/*
 * A user the chat can address: an id and a display name.
 */
namespace DORVOVIK.Mobile.Models
{
    public class ChatUserModel
    {
        public int Id { get; set; }
        public string FullName { get; set; }
    }
}
