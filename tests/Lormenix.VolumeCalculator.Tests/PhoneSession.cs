using System.Globalization;
using System.IO;
using System.Linq;
using AndroidDevice;

namespace Lormenix.VolumeCalculator.Tests
{
    /// <summary>
    /// The app started through MainActivity on the stand-in phone; Screen is what it printed last.
    /// </summary>
    internal class PhoneSession
    {
        private readonly StringWriter _output = new StringWriter();
        private readonly Phone _phone;

        public string Screen { get; private set; }

        public PhoneSession()
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-GB");
            _phone = new Phone(_output);
            _phone.Start();
            Screen = Take();
        }

        /// <summary>
        /// A first start from a clean data folder, the licence accepted.
        /// </summary>
        public static PhoneSession Accepted()
        {
            TestSetup.NewDataFolder();
            var phone = new PhoneSession();
            phone.Run("wait 3");
            phone.Run("tap", "button: Accept");
            return phone;
        }

        public string Run(string command)
        {
            _phone.Run(command);
            return Screen = Take();
        }

        /// <summary>
        /// Runs a command on the numbered view whose line holds the given text, or on the one that
        /// many lines below it.
        /// </summary>
        public string Run(string verb, string lineText, string argument = "", int below = 0)
        {
            var lines = Screen.Split('\n').ToList();
            var line = lines[lines.FindIndex(x => x.Contains(lineText)) + below];
            return Run($"{verb} {line.Split('.')[0].Trim()} {argument}");
        }

        private string Take()
        {
            var text = _output.ToString();
            _output.GetStringBuilder().Clear();
            return text;
        }
    }
}
