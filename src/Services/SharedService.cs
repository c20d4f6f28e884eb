/*
 * Provides lookup lists for forms: doctors, diagnosis codes, procedure codes and level-of-care
 * codes, each fetched with a GET through HttpService's RestClient. The search variants send the
 * user's text as an encoded query value, and the favourite variants take no input. Every method
 * returns an ApiResult and wraps failures instead of throwing.
 */
using DORVOVIK.Mobile.Models;
using RestSharp;
using System.Collections.Generic;
using System.Net;

namespace DORVOVIK.Mobile.Services
{
    public class SharedService : HttpService, ISharedService
    {
        public ApiResult<IEnumerable<DoctorListModel>> GetDoctorList()
        {
            var request = new RestRequest("shared/doctorlist", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<DoctorListModel>>>(request);
            // Failures that RestSharp records in ErrorException, such as network or
            // deserialization errors, take this branch; otherwise Data is returned as the server
            // sent it.
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<DoctorListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }
        public ApiResult<IEnumerable<DiagnosisListModel>> GetDiagnosisCodeList(string searchText)
        {
            // UrlEncode keeps the search text a single query value. For example "a b&c" is sent as
            // "a+b%26c", so the ampersand cannot start a new parameter. A null text gives an empty
            // value.
            var request = new RestRequest("Shared/DiagnosisCode?searchText=" + WebUtility.UrlEncode(searchText), Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<DiagnosisListModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<DiagnosisListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }

        public ApiResult<IEnumerable<DiagnosisListModel>> GetFavouriteDiagnosisCodeList()
        {
            // Sends no parameters, so the reply depends only on the endpoint and on the JWT, if
            // HttpService attached one.
            var request = new RestRequest("Shared/FavouriteDiagnosisCode", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<DiagnosisListModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<DiagnosisListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }

        public ApiResult<IEnumerable<ProcedureListModel>> GetProcedureCodeList(string searchText)
        {
            var request = new RestRequest("Shared/ProcedureCode?searchText=" + WebUtility.UrlEncode(searchText), Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<ProcedureListModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<ProcedureListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }

        public ApiResult<IEnumerable<ProcedureListModel>> GetFavouriteProcedureCodeList()
        {
            var request = new RestRequest("Shared/FavouriteProcedureCode", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<ProcedureListModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<ProcedureListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }

        public ApiResult<IEnumerable<LevelOfCareListModel>> GetLevelofCareList(string searchText)
        {
            // Uses the same encoding as the diagnosis and procedure searches, sent to the
            // level-of-care endpoint.
            var request = new RestRequest("Shared/LevelOfCareCode?searchText=" + WebUtility.UrlEncode(searchText), Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<LevelOfCareListModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<LevelOfCareListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }
    }
}
