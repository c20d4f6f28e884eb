/*
 * Each time the page appears, loads the doctor list from the shared service on a background thread
 * and swaps it into the bound collection, or shows the error message in an alert. IsBusy keeps
 * loads from overlapping.
 */
using DORVOVIK.Mobile.Models;
using DORVOVIK.Mobile.Services;
using MvvmHelpers;
using Prism.AppModel;
using Prism.Navigation;
using System.Threading.Tasks;

namespace DORVOVIK.Mobile.ViewModels
{
    /// <summary>
    /// Lists the doctors available for a virtual consultation.
    /// </summary>
    public class ContactsEmergencyPageViewModel : ViewModelBase, IPageLifecycleAware
    {
        private readonly ISharedService _sharedService;
        public ObservableRangeCollection<DoctorListModel> DoctorList { get; private set; }

        public ContactsEmergencyPageViewModel(INavigationService nav, ISharedService sharedService) : base(nav)
        {
            _sharedService = sharedService;
            DoctorList = new ObservableRangeCollection<DoctorListModel>();
        }

        public async void OnAppearing()
        {
            // An appearance during a running load returns at once instead of sending a second
            // request.
            if (IsBusy)
                return;
            IsBusy = true;
            var result = await Task.Run(()
                                        => _sharedService.GetDoctorList());
            IsBusy = false;

            if (!result.IsError)
            {
                // ReplaceRange swaps the whole list and raises one change notification instead of
                // one per item.
                DoctorList.ReplaceRange(result.Result);
            }
            else
            {
                await Acr.UserDialogs.UserDialogs.Instance
                    .AlertAsync(result?.ResponseException?.ExceptionMessage, "Error!", "OK");
            }
        }

        public void OnDisappearing()
        {

        }
    }
}
