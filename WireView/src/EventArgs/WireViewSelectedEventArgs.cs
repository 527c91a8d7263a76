/*
 * Event data holding a selected project item and an optional item list, which stays null when the
 * constructor's second argument is omitted.
 */
using System;
using System.Collections.Generic;
using com.bravarex.piwis.WireView.Models;

namespace com.bravarex.piwis.WireView.EventArgs
{
    public class WireViewSelectedEventArgs : System.EventArgs
    {
        public ProjectItem ProjectItem { get; set; }
        public List<ProjectItem> Level5List { get; set; }

        public WireViewSelectedEventArgs(ProjectItem projectItem, List<ProjectItem> level5List = null)
        {
            ProjectItem = projectItem;
            Level5List = level5List;
        }
    }
}
