/*
 * Loads the sample catalog through the selector service and checks its tree: each node's children,
 * the names chosen by culture, the motorsport file switch, title matching, and titles for sheet
 * paths. Node ids grow by one segment per level, from the root 0 through P1, P1S1 and P1S1Y1 to
 * P1S1Y1M1, whose children are the sheets. A last test renders an overview SVG to a bitmap through
 * the overview service.
 */
using System.IO;
using System.Linq;
using com.bravarex.piwis.WireView.Services;
using Xunit;

namespace com.bravarex.piwis.Tests
{
    /// <summary>WireView's services over the shipped sample catalog, configured by this test host's wireViewConfig.</summary>
    public class WireViewServiceTests
    {
        /// <summary>
        /// The path is relative to the working directory. Sheets report this folder as
        /// /PR0001/ENGLISCH/0001, without the data/sv_projects prefix or the trailing slash.
        /// </summary>
        private const string SheetFolder = "data/sv_projects/PR0001/ENGLISCH/0001/";
        private readonly WireViewSelectorService _service = new WireViewSelectorService();

        /// <summary>
        /// Reduces a node's children to their display names to keep the assertions compact.
        /// </summary>
        private string[] Names(string parent) => _service.GetChildren(parent).Select(i => i.Name).ToArray();

        [Fact]
        public void EachLevelListsItsChildren()
        {
            _service.LoadXmlData("en-GB", false);

            Assert.Equal(new[] { "GFS" }, Names("0"));
            Assert.Equal(new[] { "Series A" }, Names("P1"));
            Assert.Equal(new[] { "Model year 2024" }, Names("P1S1"));
            Assert.Equal(new[] { "Model A1 Coupe" }, Names("P1S1Y1"));
            var sheets = _service.GetChildren("P1S1Y1M1");
            Assert.Equal(new[] { "Exterior lights", "Horn" }, sheets.Select(s => s.Name));
            // The sheet path carries the project, the language folder and the sheet number.
            Assert.Equal("/PR0001/ENGLISCH/0001", sheets[0].Path);
        }

        [Fact]
        public void CurrentCulturePicksTheLanguageAndItsNames()
        {
            _service.LoadXmlData("de-DE", false);

            Assert.Equal(new[] { "Modelljahr 2024" }, Names("P1S1"));
            Assert.Equal(new[] { "Modell A1 Coupé" }, Names("P1S1Y1"));
            Assert.Equal(new[] { "Außenbeleuchtung", "Signalhorn" }, Names("P1S1Y1M1"));

            // fr-FR has no langMap entry: each level keeps its own kdview
            _service.LoadXmlData("fr-FR", false);
            Assert.Equal(new[] { "MJ2024" }, Names("P1S1"));
            Assert.Equal(new[] { "Model A1" }, Names("P1S1Y1"));
        }

        [Fact]
        public void MotorsportFileIsTakenOnlyWhenAskedAndPresent()
        {
            // Asking for motorsport before the file exists falls back to the normal catalog.
            _service.LoadXmlData("en-GB", true);
            Assert.Equal(new[] { "GFS" }, Names("0"));

            // Writes a copy of the normal catalog into the working directory with Motorsport as
            // the root name, so Names("0") tells the two files apart.
            File.WriteAllText("motorsport_projects.xml", File.ReadAllText("data/sv_projects.xml").Replace("kdview=\"GFS\"", "kdview=\"Motorsport\""));
            try
            {
                _service.LoadXmlData("en-GB", false);
                Assert.Equal(new[] { "GFS" }, Names("0"));
                _service.LoadXmlData("en-GB", true);
                Assert.Equal(new[] { "Motorsport" }, Names("0"));
            }
            finally
            {
                // Deleted in finally so that no other test loads the motorsport copy.
                File.Delete("motorsport_projects.xml");
            }
        }

        [Fact]
        public void ChildTitleMatchesExactlyOrInPartForModels()
        {
            _service.LoadXmlData("en-GB", false);

            // With true, "Model A1" matches "Model A1 Coupe". With false the same text finds
            // nothing, though "Model A1 (A1)" does. A name not among the sheets returns null.
            Assert.Equal("P1S1Y1M1", _service.GetChildTitle("P1S1Y1", "Model A1", true).Id);
            Assert.Null(_service.GetChildTitle("P1S1Y1", "Model A1", false));
            Assert.Equal("P1S1Y1M1", _service.GetChildTitle("P1S1Y1", "Model A1 (A1)", false).Id);
            Assert.Null(_service.GetChildTitle("P1S1Y1M1", "Wipers", false));
        }

        [Fact]
        public void TitleForPathFollowsTheLanguageFolder()
        {
            // No LoadXmlData call comes before these lookups. The path's sheet number and the
            // requested language decide the title: ENGLISCH/0002 with DE gives Signalhorn, and
            // DEUTSCH/0002 with EN gives Horn. An unknown sheet gives an empty string rather than
            // null.
            Assert.Equal("Signalhorn", _service.GetTitleForPath("P1S1Y1M1", "/PR0001/ENGLISCH/0002", "DE", false));
            Assert.Equal("Horn", _service.GetTitleForPath("P1S1Y1M1", "/PR0001/DEUTSCH/0002", "EN", false));
            Assert.Equal("", _service.GetTitleForPath("P1S1Y1M1", "/PR0001/DEUTSCH/0009", "EN", false));
        }

        [Fact]
        public void OverviewIsDrawnAtTheRequestedHeight()
        {
            var service = new WireViewOverviewService();

            var bitmap = service.LoadOverviewSvg(SheetFolder + "overview.svg", 40);
            Assert.Equal(40, bitmap.Height);
            Assert.Equal(80, bitmap.Width);
            // Scans all 3200 pixels with x = i % 80 and y = i / 80, so i = 85 is pixel (5, 1). The
            // test passes if any pixel is dark, which shows that something was drawn.
            Assert.Contains(Enumerable.Range(0, 80 * 40), i => bitmap.GetPixel(i % 80, i / 80).GetBrightness() < 0.5);
            // A missing file yields null rather than an exception.
            Assert.Null(service.LoadOverviewSvg(SheetFolder + "missing.svg", 40));
        }
    }
}
