/*
 * Loads an SVG overview drawing from disk and renders it to a bitmap of a requested height. The
 * markup is first edited as text: a fixed style block is inserted after the opening svg tag, and
 * link attributes and arrow markers are stripped. The edited text is wrapped in a memory stream,
 * parsed with the Svg library, drawn onto a white canvas at the document's own size, then scaled.
 * A missing file or any parse or draw failure returns null.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using com.bravarex.piwis.WireView.Interfaces;
using com.bravarex.piwis.Common.Logging;
using Svg;

namespace com.bravarex.piwis.WireView.Services
{
    public class WireViewOverviewService : IWireViewOverviewService
    {
        /// <summary>
        /// Style rules for the element classes used in the drawings. They are spliced into the
        /// markup so the renderer gets stroke, fill and text settings from inside the document.
        /// </summary>
        private const string MinifiedCss =
            @"<style type=""text/css""><![CDATA[.body{fill:#FFF}.frame{fill:none;stroke-width:1;stroke:#000}.rect{fill:none;stroke-width:.5;stroke:#000}.arc,.circle,.polygon,.polyline{fill:none;stroke-width:1;stroke:#000}.contact,.open_end{fill:none;stroke-width:.5;stroke:#000}.port{fill:none;stroke-width:1;stroke:#000}.splice{fill:none;stroke-width:1.5;stroke:#000}.multiterm{fill:none;stroke-width:1;stroke:#000;stroke-linecap:round}.dot{fill:#000;stroke:#000}.comp,.line,.net{fill:none}.net{stroke-width:1;stroke:#000;stroke-linecap:round}.line{stroke-width:.5;stroke:#000;stroke-linecap:round}.comp{stroke:#000;stroke-width:1}.conn{fill:brown;stroke-width:1.5;stroke:olive}.inFrame{fill:none;stroke-width:.5;stroke:#000}.inPins{fill:none;stroke-width:1.5;stroke:#000}.text{font-size:2.5;fill:#00f;font-family:sans-serif;baseline-shift:15%}.hjc{text-anchor:middle}.hjr{text-anchor:end}.vjt{baseline-shift:-60%}.vjc{baseline-shift:-30%}.ovw{fill:#008b8b;stroke:none;opacity:.2}]]></style>";
        


        public Bitmap LoadOverviewSvg(string path, int height)
        {
            if (File.Exists(path))
            {
                string s;
                using (StreamReader sr = new StreamReader(path))
                {
                    s = sr.ReadToEnd();
                    // Non-greedy match of each opening tag that starts with "<svg " and fits on
                    // one line. The style block is appended right after the match, so it becomes
                    // the first child of that element.
                    s = Regex.Replace(s, "<svg .*?>", (m) => m.Value + MinifiedCss);
                    // Strips every xlink:href attribute, so the renderer does not follow
                    // references to other content.
                    s = Regex.Replace(s, "xlink:href=\".*?\"", string.Empty);
                    s = s.Replace("marker-start=\"url(#beginArrow)\"", string.Empty);
                    s = s.Replace("marker-end=\"url(#endArrow)\"", string.Empty);
                }
                
             

                try
                {
                    using (var stream = GenerateStreamFromString(s))
                    {
                        
                        var svgDoc = SvgDocument.Open<SvgDocument>(stream);

                        // Width keeps the viewBox aspect ratio. For example, a 400x200 viewBox
                        // with height 300 gives a ratio of 2 and a width of 600.
                        float ratio = svgDoc.ViewBox.Width / svgDoc.ViewBox.Height;
                        int width = (int)(height * ratio);
                        using var bitmap = new Bitmap((int) svgDoc.Width.Value, (int) svgDoc.Height.Value);
                        using var graphics = Graphics.FromImage(bitmap);
                        // The canvas is cleared to white before the rendered drawing is painted
                        // over it, so transparent areas of the drawing end up white.
                        graphics.Clear(Color.White);


                        using var drawingBitmap = svgDoc.Draw((int) svgDoc.Width.Value, (int) svgDoc.Height.Value);
                        graphics.DrawImage(drawingBitmap, 0, 0, (int) svgDoc.Width.Value, (int) svgDoc.Height.Value);

                        Size size = new Size {Height = height, Width = width};

                        // The Bitmap(Image, Size) constructor scales the white-backed drawing to
                        // the target size. The result is a new bitmap, so it stays valid after the
                        // intermediate bitmaps are disposed.
                        return new Bitmap(bitmap, size);
                    }
                }
                catch (System.Exception ex)
                {
                    // The error is logged and swallowed, and control falls through to the null
                    // return.
                    Logger.LogError("WireViewOverviewService.LoadOverviewSvg() Error: ", ex);
                }
                
            }
            return null;
            
        }

        /// <summary>
        /// The writer is not disposed, because disposing it would also close the memory stream.
        /// Flush pushes the encoded bytes into the stream, and rewinding to 0 lets the parser read
        /// from the start. The caller owns the returned stream and disposes it.
        /// </summary>
        private Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}
