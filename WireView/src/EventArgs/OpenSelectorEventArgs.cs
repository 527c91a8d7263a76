/*
 * Carries no data; raising the event with it is the whole signal.
 */
using com.bravarex.piwis.WireView.Models;

namespace com.bravarex.piwis.WireView.EventArgs
{
    public class OpenSelectorEventArgs : System.EventArgs
    {
        public OpenSelectorEventArgs()
        {
        }
    }
}
