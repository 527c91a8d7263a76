namespace com.bravarex.piwis.Common.Util
{
    public class PrinterData
	{
		/// <summary>
		/// Duplex (DMDUP_VERTICAL or DMDUP_HORIZONTAL or DMDUP_SIMPLEX)
		/// </summary>
		public int Duplex { get; set; }

		/// <summary>
		/// Printer Source (DMBIN_DEFAULT to DMBIN_MANUAL )
		/// </summary>
		public int Source { get; set; }

		/// <summary>
		/// Printer Orientation ( DMORIENT_PORTRAIT or DMORIENT_LANDSCAPE )
		/// </summary>
		public int Orientation { get; set; }

		/// <summary>
		/// Printer Size ( DMPAPER_ )
		/// </summary>
		public int Size { get; set; }
	}
}
