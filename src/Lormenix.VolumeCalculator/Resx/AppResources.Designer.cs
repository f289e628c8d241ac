using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Lormenix.VolumeCalculator.Resx
{
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    [CompilerGeneratedAttribute()]
    internal class AppResources {
        
        private static ResourceManager resourceMan;
        
        private static CultureInfo resourceCulture;
        
        [DebuggerNonUserCodeAttribute()]
        [CompilerGeneratedAttribute()]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager temp = new ResourceManager("Lormenix.VolumeCalculator.Resx.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Calc_BtnViewProducts {
            get {
                return ResourceManager.GetString("Calc_BtnViewProducts", resourceCulture);
            }
        }
        
        internal static string Calc_LblAnchor {
            get {
                return ResourceManager.GetString("Calc_LblAnchor", resourceCulture);
            }
        }

        internal static string Calc_LblAnchorType {
            get {
                return ResourceManager.GetString("Calc_LblAnchorType", resourceCulture);
            }
        }

        internal static string Calc_LblAnchorTypeRebar {
            get {
                return ResourceManager.GetString("Calc_LblAnchorTypeRebar", resourceCulture);
            }
        }

        internal static string Calc_LblAnchorTypeThreadedRod {
            get {
                return ResourceManager.GetString("Calc_LblAnchorTypeThreadedRod", resourceCulture);
            }
        }
        
        internal static string Calc_LblApplication {
            get {
                return ResourceManager.GetString("Calc_LblApplication", resourceCulture);
            }
        }
        
        internal static string Calc_LblApplicationConcrete {
            get {
                return ResourceManager.GetString("Calc_LblApplicationConcrete", resourceCulture);
            }
        }
        
        internal static string Calc_LblApplicationHollowMasonry {
            get {
                return ResourceManager.GetString("Calc_LblApplicationHollowMasonry", resourceCulture);
            }
        }
        
        internal static string Calc_LblApplicationPIR {
            get {
                return ResourceManager.GetString("Calc_LblApplicationPIR", resourceCulture);
            }
        }
        
        internal static string Calc_LblApplicationSolidMasonry {
            get {
                return ResourceManager.GetString("Calc_LblApplicationSolidMasonry", resourceCulture);
            }
        }
        
        internal static string Calc_LblCalculator {
            get {
                return ResourceManager.GetString("Calc_LblCalculator", resourceCulture);
            }
        }
        
        internal static string Calc_LblDrillDiameter {
            get {
                return ResourceManager.GetString("Calc_LblDrillDiameter", resourceCulture);
            }
        }
        
        internal static string Calc_LblEmbedmentDepth {
            get {
                return ResourceManager.GetString("Calc_LblEmbedmentDepth", resourceCulture);
            }
        }
        
        internal static string Calc_Lblmm {
            get {
                return ResourceManager.GetString("Calc_Lblmm", resourceCulture);
            }
        }
        
        internal static string Calc_LblNumberOfAnchors {
            get {
                return ResourceManager.GetString("Calc_LblNumberOfAnchors", resourceCulture);
            }
        }
        
        internal static string Calc_LblWasteFactor {
            get {
                return ResourceManager.GetString("Calc_LblWasteFactor", resourceCulture);
            }
        }
        
        internal static string Calc_PkrUnit_Imperial {
            get {
                return ResourceManager.GetString("Calc_PkrUnit_Imperial", resourceCulture);
            }
        }
        
        internal static string Calc_PkrUnit_Metric {
            get {
                return ResourceManager.GetString("Calc_PkrUnit_Metric", resourceCulture);
            }
        }
        
        internal static string EULA_BtnAccept {
            get {
                return ResourceManager.GetString("EULA_BtnAccept", resourceCulture);
            }
        }
        
        internal static string EULA_LblLicenseAgreement {
            get {
                return ResourceManager.GetString("EULA_LblLicenseAgreement", resourceCulture);
            }
        }
        
        internal static string EULA_LblTitle {
            get {
                return ResourceManager.GetString("EULA_LblTitle", resourceCulture);
            }
        }
        
        internal static string Prods_LblAnchors {
            get {
                return ResourceManager.GetString("Prods_LblAnchors", resourceCulture);
            }
        }
        
        internal static string Prods_LblAnchorSize {
            get {
                return ResourceManager.GetString("Prods_LblAnchorSize", resourceCulture);
            }
        }
        
        internal static string Prods_LblCartridge {
            get {
                return ResourceManager.GetString("Prods_LblCartridge", resourceCulture);
            }
        }
        
        internal static string Prods_LblCartridges {
            get {
                return ResourceManager.GetString("Prods_LblCartridges", resourceCulture);
            }
        }
        
        internal static string Prods_LblDrillDiameter {
            get {
                return ResourceManager.GetString("Prods_LblDrillDiameter", resourceCulture);
            }
        }
        
        internal static string Prods_LblEmbedmentDepth {
            get {
                return ResourceManager.GetString("Prods_LblEmbedmentDepth", resourceCulture);
            }
        }
        
        internal static string Prods_Lblfloz {
            get {
                return ResourceManager.GetString("Prods_Lblfloz", resourceCulture);
            }
        }
        
        internal static string Prods_Lblml {
            get {
                return ResourceManager.GetString("Prods_Lblml", resourceCulture);
            }
        }
        
        internal static string Prods_LblMoreInfo {
            get {
                return ResourceManager.GetString("Prods_LblMoreInfo", resourceCulture);
            }
        }
        
        internal static string Prods_LblNoResults {
            get {
                return ResourceManager.GetString("Prods_LblNoResults", resourceCulture);
            }
        }
        
        internal static string Prods_LblResult {
            get {
                return ResourceManager.GetString("Prods_LblResult", resourceCulture);
            }
        }
        
        internal static string Prods_LblResults {
            get {
                return ResourceManager.GetString("Prods_LblResults", resourceCulture);
            }
        }
        
        internal static string Prods_LblVolumePerAnchor {
            get {
                return ResourceManager.GetString("Prods_LblVolumePerAnchor", resourceCulture);
            }
        }
        
        internal static string Prods_LblWasteFactor {
            get {
                return ResourceManager.GetString("Prods_LblWasteFactor", resourceCulture);
            }
        }
        
        internal static string Settings_LblCountry {
            get {
                return ResourceManager.GetString("Settings_LblCountry", resourceCulture);
            }
        }
        
        internal static string Settings_LblEULA {
            get {
                return ResourceManager.GetString("Settings_LblEULA", resourceCulture);
            }
        }
        
        internal static string Settings_LblSettings {
            get {
                return ResourceManager.GetString("Settings_LblSettings", resourceCulture);
            }
        }
        
        internal static string Settings_LblUnit {
            get {
                return ResourceManager.GetString("Settings_LblUnit", resourceCulture);
            }
        }
    }
}
