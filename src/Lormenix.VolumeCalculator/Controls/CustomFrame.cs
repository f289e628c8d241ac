/*
 * Adds nothing to Frame; SettingsPage wraps each picker in one.
 */
using Xamarin.Forms;

namespace Lormenix.VolumeCalculator.Controls
{
    public class CustomFrame : Frame
    {
    }
}
