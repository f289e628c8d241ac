/*
 * Backs a calculator screen where the user narrows approval records step by step: application,
 * anchor type, anchor, drill diameter and an embedment depth range, plus a quantity and a waste
 * percentage. Three data services push products, approvals and countries through subscriptions
 * opened in OnAppearing and closed in OnDisappearing. Each push runs UpdateAll, which waits until
 * all three are present, picks the country and measurement system from settings, and filters
 * approvals to that region, that system and the country's product types. Each selection setter
 * then triggers the next Update method, so one change cascades down to the depth text and the
 * products command's enabled state. ViewProducts serializes the chosen values into a query and
 * navigates to the products page, and most methods report caught errors to App Center Crashes
 * instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Web;
using Lormenix.VolumeCalculator.DTOs;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Models.Enums;
using Lormenix.VolumeCalculator.Resx;
using Lormenix.VolumeCalculator.Services;
using Lormenix.VolumeCalculator.Services.DataServices;
using Lormenix.VolumeCalculator.Views;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Lormenix.VolumeCalculator.ViewModels
{
    public class CalculatorViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once the EULA page has been scheduled, so later OnAppearing calls on the same
        /// instance don't queue it again even while the EULA is still unaccepted.
        /// </summary>
        private bool _haveShownEULA;
        /// <summary>
        /// The WasteFactor setter multiplies the rounded value by this step, so with 1 the waste
        /// factor stays a whole number of percent.
        /// </summary>
        private const double WasteFactorStep = 1;

        private readonly ISettingsService _settingsService;
        private readonly IApprovalsDataService _approvalsService;
        private readonly IProductsDataService _productsService;
        private readonly ICountriesDataService _countriesService;
        private readonly IFractionalConverter _fractionalConverter;
        private readonly ResourceManager _resourceManager;

        /// <summary>
        /// Handles returned by the data service subscriptions; OnDisappearing disposes them and
        /// sets them to null.
        /// </summary>
        private IDisposable _approvalsUnsubscribe;
        private IDisposable _productsUnsubscribe;
        private IDisposable _countriesUnsubscribe;

        /// <summary>
        /// Holds every approval as pushed by the service, while _approvals holds the subset for the
        /// current region, measurement system and product types that the Update methods query.
        /// </summary>
        private IEnumerable<Approval> _allApprovals;
        private IEnumerable<Approval> _approvals;
        private IEnumerable<ProductDto> _products;
        private IEnumerable<Country> _countries;
        /// <summary>
        /// Resolved in UpdateAll from the settings ISO code; its ApprovalRegion and IsoCode feed
        /// both the approval filter and the query built by ViewProducts.
        /// </summary>
        private Country _country;
        private MeasurementSystem _measurementSystem;

        /// <summary>
        /// Depth values are in millimetres: imperial mode converts them only when they are
        /// formatted as text and when they are rounded in ViewProducts.
        /// </summary>
        private double? _embedmentDepth;
        private bool _embedmentDepthEnabled;
        private string _embedmentDepthStr;
        private double? _minEmbedmentDepth;
        private double? _maxEmbedmentDepth;
        private double? _wasteFactor;
        private string _quantity;

        private List<ApplicationTypeItem> _applications;
        private ApplicationTypeItem _selectedApplication;
        private List<AnchorTypeItem> _anchorTypes;
        private AnchorTypeItem _selectedAnchorType;
        private bool _anchorTypesEnabled;
        private List<AnchorItem> _anchors;
        private AnchorItem _selectedAnchor;
        private List<DrillDiameterItem> _drillDiameters;
        private DrillDiameterItem _selectedDrillDiameter;
        private bool _drillDiametersEnabled;

        public List<ApplicationTypeItem> Applications
        {
            get => _applications;
            set => SetProperty(ref _applications, value);
        }

        public ApplicationTypeItem SelectedApplication
        {
            get => _selectedApplication;
            // Passes UpdateAnchorTypes to SetProperty, so choosing an application rebuilds the
            // anchor types and continues the cascade from there.
            set => SetProperty(
                ref _selectedApplication,
                value,
                UpdateAnchorTypes);
        }

        public List<AnchorTypeItem> AnchorTypes
        {
            get => _anchorTypes;
            set => SetProperty(ref _anchorTypes, value);
        }

        public bool AnchorTypesEnabled
        {
            get => _anchorTypesEnabled;
            set => SetProperty(ref _anchorTypesEnabled, value);
        }

        public AnchorTypeItem SelectedAnchorType
        {
            get => _selectedAnchorType;
            set => SetProperty(
                ref _selectedAnchorType,
                value,
                UpdateAnchors);
        }

        public string EmbedmentDepthStr
        {
            get => _embedmentDepthStr;
            set => SetProperty(ref _embedmentDepthStr, value);
        }

        public double? EmbedmentDepth
        {
            get => _embedmentDepth;
            // Each change refreshes the formatted text and re-evaluates CanViewProducts, because a
            // null depth disables the products command.
            set => SetProperty(
                ref _embedmentDepth,
                value,
                () =>
                {
                    UpdateEmbedmentDepthStr();
                    ViewProductsCommand.ChangeCanExecute();
                });
        }

        public bool EmbedmentDepthEnabled
        {
            get => _embedmentDepthEnabled;
            set => SetProperty(ref _embedmentDepthEnabled, value);
        }

        public double? MinEmbedmentDepth
        {
            get => _minEmbedmentDepth;
            // The Min and Max bounds are set by UpdateEmbedmentDepth; they are not checked in
            // CanViewProducts, but changing them still re-evaluates the command.
            set => SetProperty(
                ref _minEmbedmentDepth,
                value,
                ViewProductsCommand.ChangeCanExecute);
        }

        public double? MaxEmbedmentDepth
        {
            get => _maxEmbedmentDepth;
            set => SetProperty(
                ref _maxEmbedmentDepth,
                value,
                ViewProductsCommand.ChangeCanExecute);
        }

        public string Quantity
        {
            get => _quantity;
            set => SetProperty(
                ref _quantity,
                value,
                ViewProductsCommand.ChangeCanExecute);
        }

        public double? WasteFactor
        {
            get => _wasteFactor;
            // Null or fractional input is stored as a whole number, e.g. 14.6 becomes 15 and null
            // becomes 0. ViewProducts later divides this percentage by 100.
            set => SetProperty(
                ref _wasteFactor,
                Math.Round(value ?? 0) * WasteFactorStep);
        }

        public List<AnchorItem> Anchors
        {
            get => _anchors;
            set => SetProperty(ref _anchors, value);
        }

        public AnchorItem SelectedAnchor
        {
            get => _selectedAnchor;
            // Choosing an anchor rebuilds the drill diameters, which always selects the smallest
            // diameter and recomputes the depth range.
            set => SetProperty(
                ref _selectedAnchor,
                value,
                UpdateDrillDiameters);
        }

        public List<DrillDiameterItem> DrillDiameters
        {
            get => _drillDiameters;
            set => SetProperty(ref _drillDiameters, value);
        }

        public DrillDiameterItem SelectedDrillDiameter
        {
            get => _selectedDrillDiameter;
            set => SetProperty(
                ref _selectedDrillDiameter,
                value,
                UpdateEmbedmentDepth);
        }

        public bool DrillDiametersEnabled
        {
            get => _drillDiametersEnabled;
            set => SetProperty(ref _drillDiametersEnabled, value);
        }

        public Command ViewProductsCommand { get; }

        public Command ViewSettingsCommand { get; set; }

        public CalculatorViewModel(
            ISettingsService settingsService,
            IApprovalsDataService approvalsService,
            IProductsDataService productsService,
            ICountriesDataService countriesService,
            IFractionalConverter fractionalConverter)
        {
            _settingsService = settingsService;
            _approvalsService = approvalsService;
            _productsService = productsService;
            _countriesService = countriesService;
            _fractionalConverter = fractionalConverter;

            // Looks up localized display names by keys built from enum values; a missing key
            // returns null and the enum name is used instead.
            _resourceManager = new ResourceManager(typeof(AppResources));
            // Fields are assigned directly here rather than through properties, because the
            // Quantity and depth setters create a delegate from ViewProductsCommand, which is
            // still null at this point.
            _wasteFactor = 15;
            _quantity = "1";
            // This is the starting system; UpdateAll resets the lists and selections when the
            // settings resolve to a different one.
            _measurementSystem = MeasurementSystem.Metric;
            _applications = new List<ApplicationTypeItem>();
            _anchorTypes = new List<AnchorTypeItem>();
            _anchors = new List<AnchorItem>();

            ViewProductsCommand = new Command(ViewProducts, CanViewProducts);
            ViewSettingsCommand = new Command(ViewSettings);
        }

        void UpdateAll()
        {
            try
            {
                // Every subscription callback calls this method, so nothing is built until
                // products, approvals and countries have all arrived since the subscriptions were
                // opened.
                if (_products == null || _allApprovals == null || _countries == null)
                {
                    return;
                }

                var countryIsoCode = _settingsService.GetCountryIsoCode();
                // Falls back from the saved ISO code to GB and then to the first country. An empty
                // list makes First throw, and the catch below reports it.
                _country = _countries.FirstOrDefault(x => x.IsoCode == countryIsoCode) ??
                           _countries.FirstOrDefault(x => x.IsoCode == "GB") ?? _countries.First();
                var measurementSystem = _settingsService.GetMeasurementSystem();
                // A Default setting means the country's own default measurement system is used.
                if (measurementSystem == MeasurementSystem.Default)
                {
                    measurementSystem = _country.DefaultMeasurementSystem;
                }

                // Resets the lists and selections through their fields so that no cascade runs
                // yet. This way UpdateApplications sees a changed list and does not carry over a
                // selection made under the other system.
                if (_measurementSystem != measurementSystem)
                {
                    _measurementSystem = measurementSystem;
                    _applications = new List<ApplicationTypeItem>();
                    _anchorTypes = new List<AnchorTypeItem>();
                    _anchors = new List<AnchorItem>();
                    _selectedApplication = null;
                    _selectedAnchorType = null;
                    _selectedAnchor = null;
                }

                // Only approvals for product types sold in this country are kept, so a type with
                // no local product drops out even when its region and system match.
                var products = _products
                    .Where(x => x.CountryIsoCode == _country.IsoCode)
                    .ToList();
                var productTypes = products.Select(x => x.Type).Distinct().ToList();

                _approvals = _allApprovals
                    .Where(x =>
                        x.Region == _country.ApprovalRegion &&
                        x.MeasurementSystem == _measurementSystem &&
                        productTypes.Contains(x.ProductType))
                    .ToList();

                UpdateApplications();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        void UpdateApplications()
        {
            try
            {
                // Captured before Applications changes, so the same application type can be
                // selected again after the rebuild.
                var selectedApplication = _selectedApplication;
                // Sorted by localized name; if the resource string is missing, the enum's name is
                // used instead.
                var applications = _approvals
                    .Select(x => x.Application)
                    .Distinct()
                    .Select(x => new ApplicationTypeItem
                    {
                        ApplicationType = x,
                        DisplayName = _resourceManager.GetString($"Calc_LblApplication{x}") ?? x.ToString()
                    })
                    .OrderBy(x => x.DisplayName)
                    .ToList();
                
                // SequenceEqual uses ApplicationTypeItem.Equals, which compares only
                // ApplicationType. An unchanged set in the same order therefore returns early and
                // leaves the whole cascade below untouched.
                if (applications.SequenceEqual(_applications))
                {
                    return;
                }

                Applications = applications;
                // Keeps the previous application if it is still offered, otherwise takes the
                // first. Assigning SelectedApplication starts UpdateAnchorTypes.
                SelectedApplication = selectedApplication == null
                    ? Applications.FirstOrDefault()
                    : Applications.FirstOrDefault(x => x.ApplicationType == selectedApplication.ApplicationType) ??
                      Applications.FirstOrDefault();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        void UpdateAnchorTypes()
        {
            try
            {
                if (_selectedApplication == null)
                {
                    return;
                }

                var anchorTypes = _approvals
                    .Where(x => x.Application == _selectedApplication.ApplicationType)
                    .Select(x => x.AnchorType)
                    .Distinct()
                    .Select(x => new AnchorTypeItem
                    {
                        DisplayName = _resourceManager.GetString($"Calc_LblAnchorType{x}") ?? x.ToString(),
                        AnchorType = x
                    })
                    .ToList();
                // Read before AnchorTypes changes; because AnchorTypeItem equality compares
                // AnchorType, the old choice can be found among the freshly built items.
                var selectedType = SelectedAnchorType;

                AnchorTypes = anchorTypes;
                // The picker is enabled only when there is a real choice of more than one type.
                AnchorTypesEnabled = anchorTypes.Count > 1;

                // First throws when the application has no anchor types; the catch reports it and
                // the old selection stays.
                SelectedAnchorType = anchorTypes.FirstOrDefault(x => x.Equals(selectedType)) ??
                                     anchorTypes.First();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        void UpdateAnchors()
        {
            try
            {
                if (_selectedAnchorType == null)
                {
                    return;
                }

                var applicationType = _selectedApplication.ApplicationType;
                var anchorType = _selectedAnchorType.AnchorType;
                // Ordering by drill diameter before Distinct places each anchor at its
                // smallest-diameter position. For example, rows (A, 12), (B, 8) and (A, 6) sort to
                // A6, B8, A12 and yield A, then B.
                var anchors = _approvals
                    .Where(x => x.Application == applicationType && x.AnchorType == anchorType)
                    .OrderBy(x => x.DrillDiameterMM)
                    .Select(x => x.Anchor)
                    .Distinct()
                    .Select(x => new AnchorItem
                    {
                        DisplayName = x
                    })
                    .ToList();
                var selectedAnchor = SelectedAnchor;

                Anchors = anchors;
                // Keeps the prior anchor by name when it is still present, otherwise takes the
                // first. With no anchors the result is null, and UpdateDrillDiameters then returns
                // early.
                SelectedAnchor = anchors.FirstOrDefault(x => x.Equals(selectedAnchor)) ??
                                 anchors.FirstOrDefault();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        void UpdateDrillDiameters()
        {
            try
            {
                if (_selectedAnchor == null)
                {
                    return;
                }

                var applicationType = _selectedApplication.ApplicationType;
                var anchorType = _selectedAnchorType.AnchorType;
                var anchor = _selectedAnchor.DisplayName;
                // Distinct compares DrillDiameterItem by DiameterMM only, so rows sharing a
                // diameter collapse to the label of the first such row. Metric labels get the mm
                // unit appended.
                var drillDiameters = _approvals
                    .Where(x =>
                        x.Application == applicationType &&
                        x.AnchorType == anchorType &&
                        x.Anchor == anchor)
                    .Select(x => new DrillDiameterItem
                    {
                        DiameterMM = x.DrillDiameterMM,
                        DisplayName = _measurementSystem == MeasurementSystem.Metric
                            ? x.DrillDiameterDisplay + " " + AppResources.Calc_Lblmm
                            : x.DrillDiameterDisplay
                    })
                    .Distinct()
                    .OrderBy(x => x.DiameterMM)
                    .ToList();

                DrillDiameters = drillDiameters;
                // Unlike the earlier steps, no previous diameter is kept: the smallest is always
                // selected, which runs UpdateEmbedmentDepth.
                SelectedDrillDiameter = drillDiameters.FirstOrDefault();
                DrillDiametersEnabled = drillDiameters.Count > 1;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        void UpdateEmbedmentDepth()
        {
            try
            {
                if (_selectedDrillDiameter == null)
                {
                    return;
                }

                var applicationType = _selectedApplication.ApplicationType;
                var anchorType = _selectedAnchorType.AnchorType;
                var anchor = _selectedAnchor.DisplayName;
                var drillDiameterMM = _selectedDrillDiameter.DiameterMM;
                // Diameters are doubles, so they match within 0.001 mm rather than by exact
                // equality.
                var approvals = _approvals
                    .Where(x =>
                        x.Application == applicationType &&
                        x.AnchorType == anchorType &&
                        x.Anchor == anchor &&
                        Math.Abs(x.DrillDiameterMM - drillDiameterMM) <= 0.001)
                    .ToList();

                // When nothing matches, the previous range and depth are left as they were.
                if (!approvals.Any())
                {
                    return;
                }

                // The range spans the lowest minimum and the highest maximum over all matching
                // approvals, e.g. rows 60–100 and 80–120 give 60 to 120.
                var min = approvals.Min(x => x.MinEmbedmentDepth);
                var max = approvals.Max(x => x.MaxEmbedmentDepth);

                // When the new maximum is below the current minimum, the minimum is lowered first
                // so Min never exceeds Max between the assignments. A null current minimum
                // compares false, so the first pass skips this.
                if (max < MinEmbedmentDepth)
                {
                    MinEmbedmentDepth = min;
                }

                MaxEmbedmentDepth = max + 0.0001;
                MinEmbedmentDepth = min;
                // Uses the raw max, not the stored one, so the depth is disabled when every
                // matching approval allows a single depth, e.g. min and max both 80.
                EmbedmentDepthEnabled = !min.Equals(max);

                // update target value
                var previousDepth = _embedmentDepth;
                // previousDepth was read before these assignments, and each assignment refreshes
                // the text and the command. With no previous depth, the depth ends at the maximum;
                // otherwise it is clamped into range. With 60 to 120.0001, a previous 150 becomes
                // 120.0001, 40 becomes 60 and 90 stays 90.
                EmbedmentDepth = MinEmbedmentDepth;
                EmbedmentDepth = MaxEmbedmentDepth;
                if (previousDepth.HasValue)
                {
                    if (previousDepth.Value > MaxEmbedmentDepth)
                    {
                        EmbedmentDepth = MaxEmbedmentDepth;
                    }
                    else if (previousDepth.Value < MinEmbedmentDepth)
                    {
                        EmbedmentDepth = MinEmbedmentDepth;
                    }
                    else
                    {
                        EmbedmentDepth = previousDepth;
                    }
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        void UpdateEmbedmentDepthStr()
        {
            try
            {
                if (_measurementSystem == MeasurementSystem.Imperial)
                {
                    // Converts millimetres to inches before passing them to the converter with 8,
                    // e.g. 76.2 mm becomes 3 inches. A null depth is shown as zero.
                    EmbedmentDepthStr = _fractionalConverter.ToFraction((_embedmentDepth ?? 0) / 25.4, 8);
                }
                else
                {
                    // Rounds to whole millimetres, e.g. 60.4 is shown as "60 mm".
                    EmbedmentDepthStr = Math.Round(_embedmentDepth ?? 0) + " " + AppResources.Calc_Lblmm;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        bool CanViewProducts()
        {
            try
            {
                // Every selection and a depth must be present, and Quantity must parse as a
                // positive integer: "0", "-2", "1.5" and "abc" all disable the command.
                if (_selectedApplication != null &&
                    _selectedAnchorType != null &&
                    _selectedAnchor != null &&
                    _selectedDrillDiameter != null &&
                    _embedmentDepth != null &&
                    int.TryParse(_quantity, out var quantity) &&
                    quantity > 0)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            return false;
        }

        async void ViewProducts()
        {
            try
            {
                // First rounds the depth to three decimals, which removes the 0.0001 added to the
                // maximum: 120.0001 becomes 120.
                var embedmentDepth = Math.Round((_embedmentDepth ?? 0) * 1000) / 1000;
                var drillDiameter = SelectedDrillDiameter.DiameterMM;
                if (_measurementSystem == MeasurementSystem.Metric)
                {
                    drillDiameter = Math.Round(drillDiameter);
                    embedmentDepth = Math.Round(embedmentDepth);
                }
                else
                {
                    // Imperial values snap to the nearest 1.5875 mm (a sixteenth of an inch) for
                    // the diameter and 3.175 mm (an eighth) for the depth. For example, a 101.0 mm
                    // depth gives about 31.81 eighths, which rounds to 32, or 101.6 mm.
                    drillDiameter = Math.Round(drillDiameter / 1.5875) * 1.5875;
                    embedmentDepth = Math.Round(embedmentDepth / 3.175) * 3.175;
                }

                // int.Parse succeeds here because CanViewProducts enables the command only for a
                // positive integer quantity. The waste percentage is sent as a fraction, so 15
                // becomes 0.15.
                var json = JsonConvert.SerializeObject(new CalculatorQuery
                {
                    Region = _country.ApprovalRegion,
                    MeasurementSystem = _measurementSystem,
                    Application = SelectedApplication.ApplicationType,
                    AnchorType = SelectedAnchorType.AnchorType,
                    Anchor = SelectedAnchor.DisplayName,
                    EmbedmentDepth = embedmentDepth,
                    DrillDiameter = drillDiameter,
                    Quantity = int.Parse(Quantity),
                    WasteFactor = (_wasteFactor ?? 0) / 100,
                    CountryIsoCode = _country.IsoCode
                });

                // URL-encodes the JSON so it is carried intact as the searchQuery parameter of the
                // ProductsPage route.
                await Shell.Current.GoToAsync("ProductsPage?searchQuery=" + HttpUtility.UrlEncode(json));
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        async void ViewSettings()
        {
            await Shell.Current.GoToAsync("SettingsPage");
        }

        public void OnAppearing()
        {
            // Each callback stores its data and reruns UpdateAll; the lists are built only once
            // all three kinds of data have arrived.
            _productsUnsubscribe = _productsService.Subscribe(products =>
            {
                _products = products;
                UpdateAll();
            });

            _approvalsUnsubscribe = _approvalsService.Subscribe(approvals =>
            {
                _allApprovals = approvals;
                UpdateAll();
            });

            _countriesUnsubscribe = _countriesService.Subscribe(countries =>
            {
                _countries = countries;
                UpdateAll();
            });

            // The EULA is shown at most once per instance and only while it is unaccepted. The
            // timer waits 2 seconds and returns false so it fires once, and the page is pushed on
            // the main thread.
            if (!_haveShownEULA && !_settingsService.IsEULAAccepted())
            {
                _haveShownEULA = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(2000), () =>
                {
                    Device.BeginInvokeOnMainThread(ShowEULAAsync);
                    return false;
                });
            }
        }

        async void ShowEULAAsync()
        {
            try
            {
                await Shell.Current.Navigation.PushModalAsync(new EULAPage());
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        public void OnDisappearing()
        {
            // Clearing the cached data makes UpdateAll wait for all three pushes again after the
            // next OnAppearing. The filtered approvals, lists and selections are kept.
            if (_approvalsUnsubscribe != null)
            {
                _approvalsUnsubscribe.Dispose();
                _approvalsUnsubscribe = null;
                _allApprovals = null;
            }

            if (_productsUnsubscribe != null)
            {
                _productsUnsubscribe.Dispose();
                _productsUnsubscribe = null;
                _products = null;
            }

            if (_countriesUnsubscribe != null)
            {
                _countriesUnsubscribe.Dispose();
                _countriesUnsubscribe = null;
                _countries = null;
                // The resolved country is dropped together with the list it came from; UpdateAll
                // resolves it again.
                _country = null;
            }
        }

        /// <summary>
        /// A picker item whose equality and hash use only ApplicationType, so the SequenceEqual
        /// check in UpdateApplications and reselection by type ignore DisplayName.
        /// </summary>
        public class ApplicationTypeItem
        {
            public string DisplayName { get; set; }
            public ApplicationType ApplicationType { get; set; }

            protected bool Equals(ApplicationTypeItem other)
            {
                return ApplicationType == other.ApplicationType;
            }

            /// <summary>
            /// Null, a different runtime type (including a subclass) or a different ApplicationType
            /// all compare unequal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((ApplicationTypeItem) obj);
            }

            public override int GetHashCode()
            {
                return (int) ApplicationType;
            }
        }

        /// <summary>
        /// Equal when AnchorType matches, which lets UpdateAnchorTypes find the previously selected
        /// type among newly created items.
        /// </summary>
        public class AnchorTypeItem
        {
            public string DisplayName { get; set; }
            public AnchorType AnchorType { get; set; }

            protected bool Equals(AnchorTypeItem other)
            {
                return AnchorType == other.AnchorType;
            }

            public override bool Equals(object obj)
            {
                if (obj is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((AnchorTypeItem) obj);
            }

            public override int GetHashCode()
            {
                return (int) AnchorType;
            }
        }

        /// <summary>
        /// Identified by DisplayName alone, which is also the Anchor value matched against
        /// approvals and sent in the query.
        /// </summary>
        public class AnchorItem
        {
            public string DisplayName { get; set; }

            protected bool Equals(AnchorItem other)
            {
                return DisplayName == other.DisplayName;
            }

            public override bool Equals(object obj)
            {
                if (obj is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((AnchorItem) obj);
            }

            public override int GetHashCode()
            {
                return DisplayName.GetHashCode();
            }
        }

        /// <summary>
        /// Equal only when DiameterMM matches exactly, with the hash taken from the same double.
        /// This drives Distinct in UpdateDrillDiameters, while UpdateEmbedmentDepth matches
        /// approvals with a 0.001 tolerance instead.
        /// </summary>
        public class DrillDiameterItem
        {
            public string DisplayName { get; set; }
            public double DiameterMM { get; set; }

            protected bool Equals(DrillDiameterItem other)
            {
                return DiameterMM == other.DiameterMM;
            }

            public override bool Equals(object obj)
            {
                if (obj is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((DrillDiameterItem) obj);
            }

            public override int GetHashCode()
            {
                return DiameterMM.GetHashCode();
            }
        }
    }
}
