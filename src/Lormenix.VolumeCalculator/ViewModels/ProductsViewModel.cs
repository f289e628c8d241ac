/*
 * Backs the search results page. Shell navigation hands it the query as a URL-encoded JSON string.
 * The load command decodes that string, runs the calculator search, and fills the query's display
 * strings in millimetres or in fractional inches. Result data arrives separately through the
 * calculator subscription opened in OnAppearing, which fills Items and the result labels.
 * OnDisappearing disposes that subscription. The calculator notifies subscribers inside Search and
 * replays its last result on subscribe, so results reach the page whichever of the two runs first.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AppCenter.Crashes;
using Lormenix.VolumeCalculator.Resx;
using Lormenix.VolumeCalculator.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lormenix.VolumeCalculator.ViewModels
{
    /// <summary>
    /// Shell fills SearchQuery from the "searchQuery" navigation parameter.
    /// </summary>
    [QueryProperty(nameof(SearchQuery), "searchQuery")]
    public class ProductsViewModel : BaseViewModel
    {
        private readonly ICalculatorService _calculatorService;
        private readonly IFractionalConverter _fractionalConverter;

        private IDisposable _calculatorUnsubscribe;

        private string _searchQuery;
        private string _application;
        private string _anchorType;
        private string _anchor;
        private string _anchorVolume;
        private string _anchorVolumeLbl;
        private string _embedmentDepthDisplayStr;
        private string _drillDiameterDisplayStr;
        private string _quantity;
        private string _wasteFactor;
        private string _resultsLabel;
        private string _numResults;

        public string SearchQuery
        {
            get => _searchQuery;
            set => SetProperty(ref _searchQuery, value);
        }

        public string Application
        {
            get => _application;
            set => SetProperty(ref _application, value);
        }

        public string AnchorType
        {
            get => _anchorType;
            set => SetProperty(ref _anchorType, value);
        }

        public string Anchor
        {
            get => _anchor;
            // A null value is stored as an empty string, and escaped characters in the anchor name
            // are unescaped.
            set => SetProperty(ref _anchor, Uri.UnescapeDataString(value ?? string.Empty));
        }

        public string AnchorVolume
        {
            get => _anchorVolume;
            set => SetProperty(ref _anchorVolume, value);
        }

        public string AnchorVolumeLbl
        {
            get => _anchorVolumeLbl;
            set => SetProperty(ref _anchorVolumeLbl, value);
        }

        public string EmbedmentDepthDisplayStr
        {
            get => _embedmentDepthDisplayStr;
            set => SetProperty(ref _embedmentDepthDisplayStr, value);
        }

        public string DrillDiameterDisplayStr
        {
            get => _drillDiameterDisplayStr;
            set => SetProperty(ref _drillDiameterDisplayStr, value);
        }

        public string Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        public string WasteFactor
        {
            get => _wasteFactor;
            set => SetProperty(ref _wasteFactor, value);
        }

        public string ResultsLabel
        {
            get => _resultsLabel;
            set => SetProperty(ref _resultsLabel, value);
        }

        public string NumResults
        {
            get => _numResults;
            set => SetProperty(ref _numResults, value);
        }

        public ObservableCollection<CalculatorResultItem> Items { get; }

        public Command LoadItemsCommand { get; }
        public Command OpenLinkCommand { get; }

        public ProductsViewModel(ICalculatorService calculatorService, IFractionalConverter fractionalConverter)
        {
            _calculatorService = calculatorService;
            _fractionalConverter = fractionalConverter;

            Title = string.Empty;
            ResultsLabel = AppResources.Prods_LblNoResults;

            Items = new ObservableCollection<CalculatorResultItem>();

            // The command parameter arrives as an object, and OpenLink ignores anything that is
            // not a string.
            OpenLinkCommand = new Command(async url => { await OpenLink(url); });
            LoadItemsCommand = new Command(ExecuteLoadItemsCommand);
        }

        private async Task OpenLink(object url)
        {
            try
            {
                // A failure to open the browser is reported to crash tracking and not rethrown.
                if (url is string urlString) await Browser.OpenAsync(urlString);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        private void OnNextResult(CalculatorResult result)
        {
            IsBusy = true;

            try
            {
                // Converts millilitres to US fluid ounces when the result's query is not metric.
                // Example: 10 ml × 0.033814 ≈ 0.338, shown with three significant digits.
                AnchorVolume = (result.Query.MeasurementSystem == Models.Enums.MeasurementSystem.Metric
                    ? result.AnchorML
                    : result.AnchorML * 0.033814).ToString("G3");

                // The bound collection is emptied and refilled in place, so the view sees the
                // change.
                Items.Clear();
                foreach (var r in result.Items) Items.Add(r);

                // The plural label is used only above one, so zero results show the singular
                // label.
                var resultStr = Items.Count > 1 ? AppResources.Prods_LblResults : AppResources.Prods_LblResult;

                Title = $"{Items.Count} {resultStr}";
                ResultsLabel = resultStr;
                NumResults = Items.Count.ToString();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {
                // The parameter is URL-decoded, then data-unescaped, before being parsed as a JSON
                // CalculatorQuery.
                var query = JsonConvert.DeserializeObject<CalculatorQuery>(Uri.UnescapeDataString(HttpUtility.UrlDecode(SearchQuery)));

                // The new result reaches OnNextResult through the subscription. Any exception from
                // decoding or searching is reported below, and the display strings are left
                // unchanged.
                _calculatorService.Search(query);

                if (query.MeasurementSystem == Models.Enums.MeasurementSystem.Metric)
                {
                    // The cast truncates, so 12.7 is shown as "12" followed by the millimetre
                    // label.
                    DrillDiameterDisplayStr = $"{(int)query.DrillDiameter} {AppResources.Calc_Lblmm}";
                    EmbedmentDepthDisplayStr = $"{(int)query.EmbedmentDepth} {AppResources.Calc_Lblmm}";
                    AnchorVolumeLbl = AppResources.Prods_Lblml;
                }
                else
                {
                    // Millimetres are divided by 25.4 and shown in sixteenths of an inch. For
                    // example, 12.7 mm becomes 0.5 and is shown as "1/2".
                    DrillDiameterDisplayStr = _fractionalConverter.ToFraction(query.DrillDiameter / 25.4, 16);
                    EmbedmentDepthDisplayStr = _fractionalConverter.ToFraction(query.EmbedmentDepth / 25.4, 16);
                    AnchorVolumeLbl = AppResources.Prods_Lblfloz;
                }

                Application = query.Application.ToString();
                AnchorType = query.AnchorType.ToString();
                Anchor = query.Anchor;
                Quantity = query.Quantity.ToString();
                WasteFactor = query.WasteFactor.ToString();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void OnAppearing()
        {
            // IsBusy stays set until OnNextResult clears it.
            IsBusy = true;

            // The delegate overload wraps OnNextResult as an observer. If the calculator already
            // holds a result, it is delivered straight away.
            _calculatorUnsubscribe = _calculatorService.Subscribe(OnNextResult);
        }

        public void OnDisappearing()
        {
            // The field is cleared after disposal, so a second call does nothing.
            if (_calculatorUnsubscribe != null)
            {
                _calculatorUnsubscribe.Dispose();
                _calculatorUnsubscribe = null;
            }
        }
    }
}
