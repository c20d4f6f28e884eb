/*
 * Wraps each account, profile and shared-list endpoint in a synchronous RestSharp call on the
 * inherited RestClient. Every method builds a request, sends it with Execute, and turns a
 * transport or deserialization failure into an ApiResult built from the error message. Otherwise
 * it returns the deserialized body unchanged, so a failure the server reports comes back inside
 * that body. The calls block the calling thread, so callers such as the view models run them
 * inside Task.Run.
 */
using DORVOVIK.Mobile.Models;
using RestSharp;
using System.Collections.Generic;

namespace DORVOVIK.Mobile.Services
{
    public class UserService : HttpService, IUserService
    {
        public ApiResult Register(string firstName, string lastName, string email, string password)
        {
            // The anonymous type's property names become the JSON keys, so renaming a parameter
            // renames the field sent.
            var model = new { firstName, lastName, email, password };

            var request = new RestRequest("Account/Register", Method.POST);
            request.AddJsonBody(model);

            // RestSharp does not throw here. A failed connection or an unreadable body is reported
            // through ErrorException, and an HTTP error status alone does not set it.
            var response = RestClient.Execute<ApiResult>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// Nothing here stores the returned token. VerifyOTP's result, for one, is stored in
        /// App.UserToken by its view model.
        /// </summary>
        public ApiResult<UserTokenModel> Login(string email, string password)
        {
            var model = new { email, password };

            var request = new RestRequest("Account/Login", Method.POST);
            request.AddJsonBody(model);

            var response = RestClient.Execute<ApiResult<UserTokenModel>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<UserTokenModel>(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// Asks the server to send a reset code to the address. ResetPassword later needs that code
        /// as otp.
        /// </summary>
        public ApiResult ForgotPassword(string email)
        {
            var model = new { email };

            var request = new RestRequest("Account/ForgotPassword", Method.POST);
            request.AddJsonBody(model);

            var response = RestClient.Execute<ApiResult>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// password and confirmPassword are both sent as given. This method does not compare them.
        /// </summary>
        public ApiResult ResetPassword(string email, string password, string confirmPassword, string otp)
        {
            var model = new { email, password, confirmPassword, otp };

            var request = new RestRequest("Account/ResetPassword", Method.POST);
            request.AddJsonBody(model);

            var response = RestClient.Execute<ApiResult>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// No user id is sent, so which profile comes back depends on the credentials the request
        /// carries.
        /// </summary>
        public ApiResult<UserProfileModel> GetProfile()
        {
            var request = new RestRequest("User/Profile", Method.GET);
            var response = RestClient.Execute<ApiResult<UserProfileModel>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<UserProfileModel>(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// With a file attached, RestSharp posts one multipart form, so userId travels as a form
        /// field next to the file named "file" rather than in the query string. filePath must name
        /// a readable local file.
        /// </summary>
        public ApiResult UploadProfilePicture(int userId, string filePath)
        {
            var request = new RestRequest("User/UploadProfilePicture", Method.POST);
            request.AddParameter("userId", userId);
            request.AddFile("file", filePath);

            var response = RestClient.Execute<ApiResult>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// Every field is sent on each call, and there is no partial update. A caller changing one
        /// field must pass the current values of the rest.
        /// </summary>
        public ApiResult UpdateProfile(int userId, string fullName, int age, string gender, string address, int countryId, int stateId, int cityId, string zipCode)
        {
            var model = new { userId, fullName, age, gender, address, countryId, stateId, cityId, zipCode };

            var request = new RestRequest("User/UpdateProfile", Method.POST);
            request.AddJsonBody(model);

            var response = RestClient.Execute<ApiResult>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// oldPassword is sent for the server to check; nothing is checked on the device.
        /// </summary>
        public ApiResult ChangePassword(int userId, string oldPassword, string newPassword)
        {
            var model = new { userId, oldPassword, newPassword };

            var request = new RestRequest("User/ChangePassword", Method.POST);
            request.AddJsonBody(model);

            var response = RestClient.Execute<ApiResult>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// The country, state and city lists are fetched whole, with no filter argument, so
        /// narrowing states by country or cities by state is the caller's job.
        /// </summary>
        public ApiResult<IEnumerable<CountryListModel>> GetCountryList()
        {
            var request = new RestRequest("Shared/CountryList", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<CountryListModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<CountryListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }

        public ApiResult<IEnumerable<StateListModel>> GetStateList()
        {
            var request = new RestRequest("Shared/StateList", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<StateListModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<StateListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }

        public ApiResult<IEnumerable<CityListModel>> GetCityList()
        {
            var request = new RestRequest("Shared/CityList", Method.GET);
            var response = RestClient.Execute<ApiResult<IEnumerable<CityListModel>>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<IEnumerable<CityListModel>>(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// First step of the mobile sign-in: asks the server to send a one-time code to the number.
        /// The result carries no token; VerifyOTP supplies that.
        /// </summary>
        public ApiResult RegisterWithMobile(string mobileNumber)
        {
            var model = new { mobileNumber };

            var request = new RestRequest("Account/RegisterWithMobile", Method.POST);
            request.AddJsonBody(model);

            var response = RestClient.Execute<ApiResult>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult(response.ErrorMessage);
            }
            return response.Data;
        }

        /// <summary>
        /// On success this returns the same token model as Login. mobileNumber must be the number
        /// passed to RegisterWithMobile, since the code belongs to that number.
        /// </summary>
        public ApiResult<UserTokenModel> VerifyOTP(string mobileNumber, string otpNumber)
        {
            var model = new { mobileNumber, otpNumber };

            var request = new RestRequest("Account/VerifyOTP", Method.POST);
            request.AddJsonBody(model);

            var response = RestClient.Execute<ApiResult<UserTokenModel>>(request);
            if (response.ErrorException != null)
            {
                return new ApiResult<UserTokenModel>(response.ErrorMessage);
            }
            return response.Data;
        }
    }
}
