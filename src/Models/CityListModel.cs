/*
 * One entry of the city list: an id and a name.
 */
namespace DORVOVIK.Mobile.Models
{
    public class CityListModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
