/*
 * WPF user control whose appearance comes entirely from its XAML markup; the code-behind only
 * constructs it.
 */
using System.Windows.Controls;

namespace com.bravarex.piwis.WireView.UserControls
{
    /// <summary>
    /// Interaction logic for WaitAnimation.xaml
    /// </summary>
    internal partial class WaitAnimation : UserControl
    {

        
        public WaitAnimation()
        {
            // Loads the XAML-defined content; without this call the control shows nothing.
            this.InitializeComponent();
        }
    }
}
