/*
 * Backs the licence agreement page: its command records acceptance through the settings service,
 * then closes the modal page.
 */
using System;
using Lormenix.VolumeCalculator.Services;
using Xamarin.Forms;

namespace Lormenix.VolumeCalculator.ViewModels
{
    public class EULAViewModel : BaseViewModel
    {
        private readonly ISettingsService _settingsService;

        public Command AcceptEULACommand { get; set; }

        public EULAViewModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;

            Title = Resx.AppResources.EULA_LblTitle;

            AcceptEULACommand = new Command(AcceptEULA);
        }

        public void OnAppearing()
        {
        }

        public void OnDisappearing()
        {
        }

        private async void AcceptEULA()
        {
            // Acceptance is stored before the modal is popped, so it is recorded even if
            // navigation fails.
            _settingsService.AcceptEULA();
            await Shell.Current.Navigation.PopModalAsync();
        }
    }
}
