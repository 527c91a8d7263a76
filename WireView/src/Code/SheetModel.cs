/*
 * Holds four text properties of a sheet and joins Baureihe, Modelljahr and Schaltplanblatt into
 * Title.
 */
namespace com.bravarex.piwis.WireView.Code
{
    public class SheetModel
    {
        public string Baureihe { get; set; }
        public string Modelljahr { get; set; }
        public string Schaltplanblatt { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// Example: values A, B and C give 'A - B - C'.
        /// </summary>
        public string Title { get { return string.Format("{0} - {1} - {2}", Baureihe, Modelljahr, Schaltplanblatt); } }
    }
}
