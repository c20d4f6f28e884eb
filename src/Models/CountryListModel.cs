/*
 * One entry of the country list: an id and a name.
 */
namespace DORVOVIK.Mobile.Models
{
    public class CountryListModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
