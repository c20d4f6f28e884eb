/*
 * The profile of one user, fetched for display and editing. FullName is kept alongside FirstName
 * and LastName, and country, state and city are held as numeric ids rather than names.
 */
namespace DORVOVIK.Mobile.Models
{
    public class UserProfileModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string ProfilePicUrl { get; set; }
        public int Age { get; set; }
        public string Gender { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public int CountryId { get; set; }
        public int StateId { get; set; }
        public int CityId { get; set; }
    }
}
