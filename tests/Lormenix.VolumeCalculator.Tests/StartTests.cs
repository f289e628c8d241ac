using Xunit;

namespace Lormenix.VolumeCalculator.Tests
{
    public class StartTests
    {
        [Fact]
        public void CalculatorShowsThenLicenceFollowsAndAcceptingItIsRemembered()
        {
            // Fresh data folder: no stored acceptance, so the licence must appear.
            TestSetup.NewDataFolder();
            var phone = new PhoneSession();
            Assert.Contains("button: View Products", phone.Screen);

            Assert.Contains("=== Licence Agreement ===", phone.Run("wait 3"));
            Assert.Contains("button: View Products", phone.Run("tap", "button: Accept"));

            // Shares the first session's folder, so the stored acceptance keeps the licence
            // hidden.
            var secondStart = new PhoneSession();
            Assert.DoesNotContain("Licence Agreement", secondStart.Run("wait 3"));
            Assert.Contains("button: View Products", secondStart.Screen);
        }
    }
}
