/*
 * Lookup contract for pick lists: doctors, diagnosis and procedure codes, each either searched by
 * text or taken from favourites, and levels of care by search. Each call returns an
 * ApiResult-wrapped sequence.
 */
using DORVOVIK.Mobile.Models;
using System.Collections.Generic;

namespace DORVOVIK.Mobile.Services
{
    public interface ISharedService
    {
        ApiResult<IEnumerable<DoctorListModel>> GetDoctorList();
        ApiResult<IEnumerable<DiagnosisListModel>> GetDiagnosisCodeList(string searchText);
        ApiResult<IEnumerable<DiagnosisListModel>> GetFavouriteDiagnosisCodeList();
        ApiResult<IEnumerable<ProcedureListModel>> GetProcedureCodeList(string searchText);
        ApiResult<IEnumerable<ProcedureListModel>> GetFavouriteProcedureCodeList();
        ApiResult<IEnumerable<LevelOfCareListModel>> GetLevelofCareList(string searchText);
    }
}
