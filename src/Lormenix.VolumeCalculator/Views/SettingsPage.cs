/*
 * Builds the settings form in code: a country picker and a unit picker, each in a CustomFrame
 * under its caption, bound to a SettingsViewModel from the app's Ninject kernel, with appearing
 * and disappearing passed on to it.
 */
using Xamarin.Forms;
using Lormenix.VolumeCalculator.Controls;
using Lormenix.VolumeCalculator.Resx;
using Lormenix.VolumeCalculator.ViewModels;
using Ninject;

namespace Lormenix.VolumeCalculator.Views
{
	/// <summary>
	/// Country and unit choice; the view model saves both when the page is left.
	/// </summary>
	public partial class SettingsPage : ContentPage
	{
		private readonly SettingsViewModel _viewModel;

		public SettingsPage ()
		{
			InitializeComponent();
			BindingContext = _viewModel = ((App)Application.Current).Kernel.Get<SettingsViewModel>();
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing();
			_viewModel.OnAppearing();
		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing();
			_viewModel.OnDisappearing();
		}

		private void InitializeComponent ()
		{
			this.SetBinding(TitleProperty, nameof(SettingsViewModel.Title));

			// Items are shown by their DisplayName property, so each object in Countries and
			// MeasurementSystems needs one.
			var countriesPicker = new Picker { ItemDisplayBinding = new Binding("DisplayName") };
			countriesPicker.SetBinding(Picker.ItemsSourceProperty, nameof(SettingsViewModel.Countries));
			// Picker.SelectedItem binds TwoWay by default, so a pick writes straight back to
			// SelectedCountry.
			countriesPicker.SetBinding(Picker.SelectedItemProperty, nameof(SettingsViewModel.SelectedCountry));

			var unitsPicker = new Picker { ItemDisplayBinding = new Binding("DisplayName") };
			unitsPicker.SetBinding(Picker.ItemsSourceProperty, nameof(SettingsViewModel.MeasurementSystems));
			unitsPicker.SetBinding(Picker.SelectedItemProperty, nameof(SettingsViewModel.SelectedMeasurementSystem));
			// While MeasurementSystemsEnabled is false the unit picker is greyed out and cannot be
			// changed.
			unitsPicker.SetBinding(VisualElement.IsEnabledProperty, nameof(SettingsViewModel.MeasurementSystemsEnabled));

			// Looked up once and shared by both captions.
			var formLabel = (Style)Application.Current.Resources["FormLabel"];
			Content = new StackLayout
			{
				Style = (Style)Application.Current.Resources["Form"],
				Children =
				{
					new Label { Text = AppResources.Settings_LblCountry, Style = formLabel },
					new CustomFrame { Content = countriesPicker },
					new Label { Text = AppResources.Settings_LblUnit, Style = formLabel },
					new CustomFrame { Content = unitsPicker }
				}
			};
		}
	}
}
