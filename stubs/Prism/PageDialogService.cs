// Stand-in for Prism.Forms written for this project: alerts and action sheets on the page currently shown.
using System;
using System.Threading.Tasks;
using Prism.Common;
using Xamarin.Forms;

namespace Prism.Services
{
    /// <summary>
    /// Prism's interface also offers an accept/cancel alert returning Task&lt;bool&gt;; this stub
    /// has only these two calls.
    /// </summary>
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            CurrentPage().DisplayAlert(title, message, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) =>
            CurrentPage().DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);

        private static Page CurrentPage() =>
            PageUtilities.GetCurrentPage() ?? throw new InvalidOperationException("No page is shown.");
    }
}
