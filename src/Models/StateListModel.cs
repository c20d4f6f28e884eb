/*
 * One entry of the state list: an id and a name.
 */
namespace DORVOVIK.Mobile.Models
{
    public class StateListModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
