/*
 * One level-of-care entry: an id and a name.
 */
namespace DORVOVIK.Mobile.Models
{
    public class LevelOfCareListModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
