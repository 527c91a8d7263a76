namespace com.bravarex.piwis.WireView.Models
{
    /// <summary>
    /// One entry of the projects file: a project, series, model year, model or sheet.
    /// </summary>
    public class ProjectItem
    {
        public string Name { get; set; }
        public string Parent { get; set; }
        public string Id { get; set; }
        public string Title { get; set; }
        public string Path { get; set; }
    }
}
