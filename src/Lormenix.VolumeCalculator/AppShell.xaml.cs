/*
 * Builds the app's Shell from its XAML, then registers four page types under string routes for
 * navigation by name.
 */
using Xamarin.Forms;
using Lormenix.VolumeCalculator.Views;

namespace Lormenix.VolumeCalculator
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // Each route string must match the name used when navigating, or Shell cannot resolve
            // the page.
            Routing.RegisterRoute("CalculatorPage", typeof(CalculatorPage));
            Routing.RegisterRoute("ProductsPage", typeof(ProductsPage));
            Routing.RegisterRoute("SettingsPage", typeof(SettingsPage));
            Routing.RegisterRoute("EULAPage", typeof(EULAPage));
        }
    }
}
