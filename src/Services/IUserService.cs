/*
 * Account contract: email registration and login, password recovery with a one-time code, reading
 * and updating the profile, picture upload, location lists and sign-in by mobile number. Login and
 * VerifyOTP return a UserTokenModel, and the other calls return a plain ApiResult, a
 * UserProfileModel or lists of countries, states or cities.
 */
using DORVOVIK.Mobile.Models;
using RestSharp;
using System.Collections.Generic;

namespace DORVOVIK.Mobile.Services
{
    public interface IUserService
    {
        ApiResult Register(string firstName, string lastName, string email, string password);
        ApiResult<UserTokenModel> Login(string email, string password);
        ApiResult ForgotPassword(string email);
        ApiResult ResetPassword(string email, string password, string confirmPassword, string otp);
        ApiResult<UserProfileModel> GetProfile();
        ApiResult UploadProfilePicture(int userId, string filePath);
        ApiResult UpdateProfile(int userId, string fullName, int age, string gender, string address, int countryId, int stateId, int cityId, string zipCode);
        ApiResult ChangePassword(int userId, string oldPassword, string newPassword);
        ApiResult<IEnumerable<CountryListModel>> GetCountryList();
        ApiResult<IEnumerable<StateListModel>> GetStateList();
        ApiResult<IEnumerable<CityListModel>> GetCityList();
        ApiResult RegisterWithMobile(string mobileNumber);
        ApiResult<UserTokenModel> VerifyOTP(string mobileNumber, string otpNumber);
    }
}
