/*
 * One doctor of the doctor list: an id and a name.
 */
namespace DORVOVIK.Mobile.Models
{
    public class DoctorListModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
