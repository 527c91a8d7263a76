/*
 * Contract that returns the project items listed under a given parent key.
 */
using System;
using System.Collections.Generic;
using com.bravarex.piwis.WireView.Models;

namespace com.bravarex.piwis.WireView.Interfaces
{
    public interface IWireViewSelectorService
    {
        List<ProjectItem> GetChildren(String parent);
    }
}
