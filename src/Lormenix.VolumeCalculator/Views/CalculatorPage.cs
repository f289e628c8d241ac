/*
 * Builds the calculator form in code and ties every control to a CalculatorViewModel taken from
 * the app's Ninject kernel. Pickers, entries and sliders bind to view-model properties by path, so
 * the values the user picks or types flow back into the view model. The page forwards its
 * appearing and disappearing events to the view model, and the settings toolbar item and products
 * button run view-model commands.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lormenix.VolumeCalculator.Controls;
using Lormenix.VolumeCalculator.ViewModels;
using Ninject;

namespace Lormenix.VolumeCalculator.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CalculatorPage : ContentPage
	{
		/// <summary>
		/// The same instance as the BindingContext, kept here so the lifecycle overrides can reach
		/// it without casting.
		/// </summary>
		private readonly CalculatorViewModel _viewModel;

		/// <summary>
		/// Each label sits directly above its frame in the page's stack. Only these label and frame
		/// pairs are kept as fields; the inner pickers, entries and sliders are locals that are
		/// reached only through their bindings.
		/// </summary>
		private Label ApplicationsLabel;
		private CustomFrame ApplicationsFrame;
		private Label AnchorTypesLabel;
		private CustomFrame AnchorTypesFrame;
		private Label AnchorsLabel;
		private CustomFrame AnchorsFrame;
		private Label DrillDiameterLabel;
		private CustomFrame DrillDiametersFrame;
		private Label EmbedmentDepthLabel;
		private CustomFrame EmbedmentDepthFrame;
		private Label QuantityLabel;
		private CustomFrame QuantityFrame;
		private Label WasteFactorLabel;
		private CustomFrame WasteFactorFrame;

		public CalculatorPage ()
		{
			// The bindings are set up by path before any BindingContext exists, and they resolve
			// once the context is assigned on the next line.
			InitializeComponent ();

			// The view model comes from the app's kernel, which hands it the services; its commands
			// navigate through Shell.
			BindingContext = _viewModel = ((App)Application.Current).Kernel.Get<CalculatorViewModel>();
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing();
			// The base call runs first, and then the view model is told the page is showing;
			// OnDisappearing follows the same order.
			_viewModel.OnAppearing();
		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing();
			_viewModel.OnDisappearing();
		}

		private void InitializeComponent ()
		{
			var settingsItem = new ToolbarItem { Text = "Settings" };
			settingsItem.SetBinding(MenuItem.CommandProperty, nameof(CalculatorViewModel.ViewSettingsCommand));
			ToolbarItems.Add(settingsItem);

			// Each picker lists its items by their DisplayName property. Picker.SelectedItem binds
			// two-way by default, so the user's choice is written back to the matching Selected
			// property.
			var applicationsPicker = new Picker { ItemDisplayBinding = new Binding("DisplayName") };
			applicationsPicker.SetBinding(Picker.ItemsSourceProperty, nameof(CalculatorViewModel.Applications));
			applicationsPicker.SetBinding(Picker.SelectedItemProperty, nameof(CalculatorViewModel.SelectedApplication));
			ApplicationsLabel = new Label { Text = "Application" };
			ApplicationsFrame = new CustomFrame { Content = applicationsPicker };

			var anchorTypesPicker = new Picker { ItemDisplayBinding = new Binding("DisplayName") };
			anchorTypesPicker.SetBinding(Picker.ItemsSourceProperty, nameof(CalculatorViewModel.AnchorTypes));
			anchorTypesPicker.SetBinding(Picker.SelectedItemProperty, nameof(CalculatorViewModel.SelectedAnchorType));
			// Anchor types, drill diameters and embedment depth each have their own enable flag.
			// The application and anchor pickers are bound to none, so they stay enabled.
			anchorTypesPicker.SetBinding(VisualElement.IsEnabledProperty, nameof(CalculatorViewModel.AnchorTypesEnabled));
			AnchorTypesLabel = new Label { Text = "Anchor Type" };
			AnchorTypesFrame = new CustomFrame { Content = anchorTypesPicker };

			var anchorsPicker = new Picker { ItemDisplayBinding = new Binding("DisplayName") };
			anchorsPicker.SetBinding(Picker.ItemsSourceProperty, nameof(CalculatorViewModel.Anchors));
			anchorsPicker.SetBinding(Picker.SelectedItemProperty, nameof(CalculatorViewModel.SelectedAnchor));
			AnchorsLabel = new Label { Text = "Anchor" };
			AnchorsFrame = new CustomFrame { Content = anchorsPicker };

			var drillDiametersPicker = new Picker { ItemDisplayBinding = new Binding("DisplayName") };
			drillDiametersPicker.SetBinding(Picker.ItemsSourceProperty, nameof(CalculatorViewModel.DrillDiameters));
			drillDiametersPicker.SetBinding(Picker.SelectedItemProperty, nameof(CalculatorViewModel.SelectedDrillDiameter));
			drillDiametersPicker.SetBinding(VisualElement.IsEnabledProperty, nameof(CalculatorViewModel.DrillDiametersEnabled));
			DrillDiameterLabel = new Label { Text = "Drill Diameter" };
			DrillDiametersFrame = new CustomFrame { Content = drillDiametersPicker };

			var embedmentDepthEntry = new Entry { Keyboard = Keyboard.Numeric };
			// The entry edits a text form of the depth while the slider below edits the number.
			// The view model must keep EmbedmentDepthStr and EmbedmentDepth in step, and both
			// controls share one enable flag.
			embedmentDepthEntry.SetBinding(Entry.TextProperty, nameof(CalculatorViewModel.EmbedmentDepthStr));
			embedmentDepthEntry.SetBinding(VisualElement.IsEnabledProperty, nameof(CalculatorViewModel.EmbedmentDepthEnabled));
			var embedmentDepthSlider = new Slider();
			embedmentDepthSlider.SetBinding(Slider.ValueProperty, nameof(CalculatorViewModel.EmbedmentDepth));
			// The slider's range comes from the view model rather than being fixed here, and
			// Xamarin.Forms keeps the slider's Value inside that range.
			embedmentDepthSlider.SetBinding(Slider.MinimumProperty, nameof(CalculatorViewModel.MinEmbedmentDepth));
			embedmentDepthSlider.SetBinding(Slider.MaximumProperty, nameof(CalculatorViewModel.MaxEmbedmentDepth));
			embedmentDepthSlider.SetBinding(VisualElement.IsEnabledProperty, nameof(CalculatorViewModel.EmbedmentDepthEnabled));
			EmbedmentDepthLabel = new Label { Text = "Embedment Depth" };
			EmbedmentDepthFrame = new CustomFrame
			{
				Content = new StackLayout { Children = { embedmentDepthEntry, embedmentDepthSlider } }
			};

			var quantityEntry = new Entry { Keyboard = Keyboard.Numeric };
			quantityEntry.SetBinding(Entry.TextProperty, nameof(CalculatorViewModel.Quantity));
			QuantityLabel = new Label { Text = "Quantity" };
			QuantityFrame = new CustomFrame { Content = quantityEntry };

			var wasteFactorValueLabel = new Label();
			// The label and the slider bind to the same property, so dragging the slider updates
			// the label through the view model rather than directly.
			wasteFactorValueLabel.SetBinding(Label.TextProperty, nameof(CalculatorViewModel.WasteFactor));
			// The waste factor is a percentage, 0 to 100, as the view model works in; the label beside
			// the slider shows it, such as 15.
			var wasteFactorSlider = new Slider { Maximum = 100 };
			wasteFactorSlider.SetBinding(Slider.ValueProperty, nameof(CalculatorViewModel.WasteFactor));
			WasteFactorLabel = new Label { Text = "Waste Factor" };
			WasteFactorFrame = new CustomFrame
			{
				Content = new StackLayout { Children = { wasteFactorValueLabel, wasteFactorSlider } }
			};

			var viewProductsButton = new Button { Text = "View Products" };
			viewProductsButton.SetBinding(Button.CommandProperty, nameof(CalculatorViewModel.ViewProductsCommand));

			// The controls stack from top to bottom in form order inside a ScrollView, so the long
			// form can scroll, and the products button comes last.
			Content = new ScrollView
			{
				Content = new StackLayout
				{
					Children =
					{
						ApplicationsLabel,
						ApplicationsFrame,
						AnchorTypesLabel,
						AnchorTypesFrame,
						AnchorsLabel,
						AnchorsFrame,
						DrillDiameterLabel,
						DrillDiametersFrame,
						EmbedmentDepthLabel,
						EmbedmentDepthFrame,
						QuantityLabel,
						QuantityFrame,
						WasteFactorLabel,
						WasteFactorFrame,
						viewProductsButton
					}
				}
			};
		}
	}
}
