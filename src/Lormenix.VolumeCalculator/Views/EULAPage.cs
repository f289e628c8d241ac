/*
 * Builds the licence page in code, takes its EULAViewModel from the app's Ninject kernel and
 * passes appearing and disappearing on to it; accepting runs the view model's AcceptEULACommand.
 */
using Xamarin.Forms;
using Lormenix.VolumeCalculator.Resx;
using Lormenix.VolumeCalculator.ViewModels;
using Ninject;

namespace Lormenix.VolumeCalculator.Views
{
	/// <summary>
	/// The licence agreement, shown modally until it is accepted.
	/// </summary>
	public partial class EULAPage : ContentPage
	{
		private readonly EULAViewModel _viewModel;

		public EULAPage ()
		{
			InitializeComponent();
			// The bindings made in InitializeComponent use paths only, so they resolve once this
			// BindingContext is set; the cast throws unless Application.Current is an App.
			BindingContext = _viewModel = ((App)Application.Current).Kernel.Get<EULAViewModel>();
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
			this.SetBinding(TitleProperty, nameof(EULAViewModel.Title));

			// The ResourceDictionary indexer throws when a style key such as FormButton is missing
			// from the app's resources.
			var acceptButton = new Button { Text = AppResources.EULA_BtnAccept, Style = (Style)Application.Current.Resources["FormButton"] };
			acceptButton.SetBinding(Button.CommandProperty, nameof(EULAViewModel.AcceptEULACommand));

			Content = new ScrollView
			{
				Content = new StackLayout
				{
					Style = (Style)Application.Current.Resources["Form"],
					Children =
					{
						new Label { Text = AppResources.EULA_LblTitle, Style = (Style)Application.Current.Resources["FormTitle"] },
						new Label { Text = AppResources.EULA_LblLicenseAgreement },
						acceptButton
					}
				}
			};
		}
	}
}
