/*
 * Contract for fetching worldwide corona statistics as an ApiResult-wrapped list.
 */
using DORVOVIK.Mobile.Models;
using System.Collections.Generic;

namespace DORVOVIK.Mobile.Services
{
    public interface ICoronaStatService
    {
        ApiResult<IEnumerable<CoronaStatWorldModel>> GetWorldCoronaStats();
    }
}
