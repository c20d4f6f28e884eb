/*
 * The signed-in user as returned by login or code check. It holds the identity fields, the bearer
 * Token, and the Expiration time after which that token stops being accepted.
 */
using System;

namespace DORVOVIK.Mobile.Models
{
    public class UserTokenModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string ProfilePicUrl { get; set; }
        public string Role { get; set; }
        public string Token { get; set; }
        public DateTime Expiration { get; set; }
    }
}
