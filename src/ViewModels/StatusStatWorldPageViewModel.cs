/*
 * Fetches world corona statistics from the stat service each time the page appears. It fills
 * CoronaStatList with them and sums cases, deaths and recoveries into the three bound totals. On
 * failure it shows the error message in an alert.
 */
using DORVOVIK.Mobile.Framework.Helpers;
using DORVOVIK.Mobile.Models;
using DORVOVIK.Mobile.Services;
using MvvmHelpers;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.AppModel;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DORVOVIK.Mobile.ViewModels
{
    public class StatusStatWorldPageViewModel : ViewModelBase, IPageLifecycleAware
    {
        private readonly ICoronaStatService _coronaStatService;
        private int _total;
        private int _death;
        private int _recovered;
        public int Total
        {
            get => _total;
            set => SetProperty(ref _total, value);
        }
        public int Death
        {
            get => _death;
            set => SetProperty(ref _death, value);
        }
        public int Recovered
        {
            get => _recovered;
            set => SetProperty(ref _recovered, value);
        }
        public ObservableRangeCollection<CoronaStatWorldModel> CoronaStatList { get; private set; }

        public StatusStatWorldPageViewModel(INavigationService nav, ICoronaStatService coronaStatService) : base(nav)
        {
            _coronaStatService = coronaStatService;
            CoronaStatList = new ObservableRangeCollection<CoronaStatWorldModel>();
        }

        /// <summary>
        /// This is an async void lifecycle handler. The IsBusy check drops an appearance that
        /// arrives while a fetch is still running.
        /// </summary>
        public async void OnAppearing()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var result = await Task.Run(()
                                        => _coronaStatService.GetWorldCoronaStats());
            IsBusy = false;

            if (!result.IsError)
            {
                // Replaces the list on every appearance, so it and the totals come from this fetch alone.
                CoronaStatList.ReplaceRange(result.Result);
                // The int Sum uses checked arithmetic, so a total above int.MaxValue throws an
                // OverflowException instead of wrapping. An empty result gives 0 for all three
                // totals.
                Total = result.Result.Sum(m => m.TotalCases);
                Death = result.Result.Sum(m => m.TotalDeaths);
                Recovered = result.Result.Sum(m => m.TotalRecovered);
            }
            else
            {
                // Uses the Acr.UserDialogs singleton for the alert; its argument order is message,
                // then title, then button text.
                await Acr.UserDialogs.UserDialogs.Instance
                    .AlertAsync(result?.ResponseException?.ExceptionMessage, "Error!", "OK");
            }
        }

        public void OnDisappearing()
        {

        }
    }
}
