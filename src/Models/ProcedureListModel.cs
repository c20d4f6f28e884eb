/*
 * A procedure code with its description and whether it is marked favourite.
 */
namespace DORVOVIK.Mobile.Models
{
    public class ProcedureListModel
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public bool IsFavourite { get; set; }
    }
}
