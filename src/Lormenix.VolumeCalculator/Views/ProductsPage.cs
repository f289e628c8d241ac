/*
 * Builds the results page in code: a grid of the search parameters, a results count and a
 * pull-to-refresh list of products, all bound to a ProductsViewModel from the app's Ninject
 * kernel. Each list item is built by CreateProductView and bound to one result, while its More
 * info button reaches back to the page's view model for OpenLinkCommand.
 */
using Xamarin.Forms;
using Lormenix.VolumeCalculator.Resx;
using Lormenix.VolumeCalculator.ViewModels;
using Ninject;

namespace Lormenix.VolumeCalculator.Views
{
	/// <summary>
	/// The search results. The search runs when the page appears: the view model turns busy, and the
	/// refresh view bound to IsBusy runs LoadItemsCommand.
	/// </summary>
	public partial class ProductsPage : ContentPage
	{
		private readonly ProductsViewModel _viewModel;

		public ProductsPage ()
		{
			InitializeComponent();
			BindingContext = _viewModel = ((App)Application.Current).Kernel.Get<ProductsViewModel>();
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
			this.SetBinding(TitleProperty, nameof(ProductsViewModel.Title));
			var resources = Application.Current.Resources;

			// Header captions, each over its value, four to a row.
			var header = new Grid { Style = (Style)resources["ResultsHeader"] };
			// Order sets placement: entry i sits in column i % 4, its caption on row i / 4 * 2 and
			// its value on the row below, so the eight entries fill rows 0 to 3.
			var parameters = new (string Caption, BindingBase Value)[]
			{
				(AppResources.Calc_LblApplication, new Binding(nameof(ProductsViewModel.Application))),
				(AppResources.Calc_LblAnchorType, new Binding(nameof(ProductsViewModel.AnchorType))),
				(AppResources.Prods_LblAnchorSize, new Binding(nameof(ProductsViewModel.Anchor))),
				(AppResources.Prods_LblDrillDiameter, new Binding(nameof(ProductsViewModel.DrillDiameterDisplayStr))),
				(AppResources.Prods_LblEmbedmentDepth, new Binding(nameof(ProductsViewModel.EmbedmentDepthDisplayStr))),
				(AppResources.Prods_LblAnchors, new Binding(nameof(ProductsViewModel.Quantity))),
				(AppResources.Prods_LblWasteFactor, new Binding(nameof(ProductsViewModel.WasteFactor))),
				(AppResources.Prods_LblVolumePerAnchor, JoinedBinding(nameof(ProductsViewModel.AnchorVolume), nameof(ProductsViewModel.AnchorVolumeLbl)))
			};
			for (var i = 0; i < parameters.Length; i++)
			{
				var value = new Label { Style = (Style)resources["ResultsHeaderValue"] };
				value.SetBinding(Label.TextProperty, parameters[i].Value);
				// For i = 5 this gives column 1, caption on row 2 and value on row 3; integer
				// division keeps the first four entries on rows 0 and 1.
				header.Children.Add(new Label { Text = parameters[i].Caption, Style = (Style)resources["ResultsHeaderParam"] }, i % 4, i / 4 * 2);
				header.Children.Add(value, i % 4, i / 4 * 2 + 1);
			}

			var resultsLabel = new Label { Style = (Style)resources["FormTitle"] };
			// Shows the count and its label joined by a space, for example 3 and "results" give "3
			// results".
			resultsLabel.SetBinding(Label.TextProperty, JoinedBinding(nameof(ProductsViewModel.NumResults), nameof(ProductsViewModel.ResultsLabel)));

			var products = new CollectionView { ItemTemplate = new DataTemplate(CreateProductView) };
			products.SetBinding(ItemsView.ItemsSourceProperty, nameof(ProductsViewModel.Items));

			var refreshView = new RefreshView { Content = products };
			refreshView.SetBinding(RefreshView.CommandProperty, nameof(ProductsViewModel.LoadItemsCommand));
			// TwoWay lets a pull gesture set IsBusy in the view model, and lets the view model
			// stop the spinner by clearing IsBusy.
			refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(ProductsViewModel.IsBusy), BindingMode.TwoWay);

			Content = new StackLayout
			{
				Style = (Style)resources["ResultsPage"],
				Children = { header, resultsLabel, refreshView }
			};
		}

		private static MultiBinding JoinedBinding (string first, string second)
		{
			// StringFormat takes the two bound values in order, so swapping first and second swaps
			// them on screen.
			return new MultiBinding { Bindings = { new Binding(first), new Binding(second) }, StringFormat = "{0} {1}" };
		}

		/// <summary>
		/// One product of the results, its BindingContext a CalculatorResultItem.
		/// </summary>
		private View CreateProductView ()
		{
			var image = new Image();
			// These paths are strings resolved against the result item, so renaming a property
			// leaves the field empty instead of failing to compile.
			image.SetBinding(Image.SourceProperty, "Product.Image");
			var name = new Label { Style = (Style)Application.Current.Resources["FormTitle"] };
			name.SetBinding(Label.TextProperty, "Product.Name");
			var description = new Label();
			description.SetBinding(Label.TextProperty, "Product.Description");
			var quantity = new Label();
			quantity.SetBinding(Label.TextProperty, "RequiredQuantityText");
			var moreInfo = new Button { Text = AppResources.Prods_LblMoreInfo, Style = (Style)Application.Current.Resources["FormButton"] };
			// The item's BindingContext is the result, not the view model, so the command is
			// reached through this page's BindingContext.
			moreInfo.SetBinding(Button.CommandProperty, new Binding("BindingContext." + nameof(ProductsViewModel.OpenLinkCommand), source: this));
			// OpenLinkCommand receives the product's Url as its parameter.
			moreInfo.SetBinding(Button.CommandParameterProperty, "Product.Url");

			return new StackLayout { Padding = 10, Children = { image, name, description, quantity, moreInfo } };
		}
	}
}
