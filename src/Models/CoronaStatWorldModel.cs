/*
 * Per-country totals of cases, deaths and recoveries, as read from the statistics list.
 */
namespace DORVOVIK.Mobile.Models
{
    public class CoronaStatWorldModel
    {
        public string Country { get; set; }
        public int TotalCases { get; set; }
        public int TotalDeaths { get; set; }
        public int TotalRecovered { get; set; }
    }
}
