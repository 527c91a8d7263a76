/*
 * Contract for loading the overview SVG at a path into a bitmap of a given height.
 */
using System.Drawing;

namespace com.bravarex.piwis.WireView.Interfaces
{    
    public interface IWireViewOverviewService
    {
        Bitmap LoadOverviewSvg(string path, int height);
    }
}
