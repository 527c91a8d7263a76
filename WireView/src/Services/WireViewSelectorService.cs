/*
 * Reads a projects XML file into a flat list of items linked by parent id, then answers child and
 * title lookups from that list. LoadXmlData must run before GetChildren or GetChildTitle, since
 * both read only the list it fills, and each call clears and rebuilds it. GetTitleForPath does not
 * use the list: through GetNodesForPath it reloads the file on every call, first rewriting the
 * language folder inside the path to match the requested language. Both loaders pick the
 * motorsport file only when asked and when it exists, and they log exceptions instead of throwing
 * them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.WireView.Configuration;
using com.bravarex.piwis.WireView.Interfaces;
using com.bravarex.piwis.WireView.Models;

namespace com.bravarex.piwis.WireView.Services
{
    public class WireViewSelectorService: IWireViewSelectorService
    {
        /// <summary>
        /// Written only by LoadXmlData and read by the lookup methods; the tree exists only through
        /// each item's Parent holding its parent's Id.
        /// </summary>
        private readonly List<ProjectItem> _list; 

        public WireViewSelectorService()
        {
            _list = new List<ProjectItem>();
        }

        /// <summary>
        /// Walks six nesting levels: levels 1 to 4 each add an item, level 5 is a language folder
        /// that adds nothing itself, and level-6 leaves add items carrying a Path, parented to the
        /// level-4 id. A language code matches when it occurs, case-insensitively, inside the
        /// requested language, so a requested "DEUTSCH" matches "de" or "DEUTSCH", while a
        /// requested "DE" matches "de" but not "DEUTSCH".
        /// </summary>
        public void LoadXmlData(string language, bool isMotorsport)
        {
            // Clearing first keeps repeated loads from stacking duplicate items.
            _list.Clear();
           
            Logger.LogDebug("WireViewSelectorService.LoadXmlData() lang {0}",language);
            XmlDocument xml = new XmlDocument();
            try
            {
                // If the section is missing, configSection is null and the next line throws; the
                // catch below then leaves the list empty.
                var configSection = ConfigurationManager.GetSection(WireViewConfigSection.SectionName) as WireViewConfigSection;

                // use motorsport xml file, if exists
                var projectsFile = configSection.DefaultProjectsFile;
                // When the motorsport file does not exist, the default file is used silently.
                if (isMotorsport)
                {
                    var motorsportProjectsFile = configSection.MotorsportProjectsFile;
                    if (File.Exists(motorsportProjectsFile))
                    {
                        projectsFile = motorsportProjectsFile;
                    }
                }

                xml.Load(projectsFile);

                // fill _list with items from xml file

                foreach (XmlNode level1Node in xml.SelectNodes("/spv/dfs/dfsItem"))
                {
                    string level1NodeId = level1Node.Attributes["id"].Value;
                    string level1NodeName = level1Node.Attributes["kdview"].Value;
                    string level1NodeTitle = level1Node.Attributes["title"].Value;

                    // Top-level items get Parent "0", the key a caller passes to GetChildren to
                    // get the roots.
                    _list.Add(new ProjectItem()
                    {
                        Name = level1NodeName,
                        Parent = "0",
                        Id = level1NodeId,
                        Title = level1NodeTitle,
                    });

                    // add all children of level1
                    foreach (XmlNode level2Node in level1Node.ChildNodes)
                    {
                        string level2NodeId = level2Node.Attributes["id"].Value;
                        string level2NodeName = level2Node.Attributes["kdview"].Value;
                        string level2NodeTitle = level2Node.Attributes["title"].Value;

                        _list.Add(new ProjectItem()
                        {
                            Name = level2NodeName,
                            Parent = level1NodeId,
                            Id = level2NodeId,
                            Title = level2NodeTitle,
                        });


                        // add all children of level2
                        foreach (XmlNode level3Node in level2Node.ChildNodes)
                        {
                            string level3NodeId = level3Node.Attributes["id"].Value;
                            string level3NodeTitle = level3Node.Attributes["title"].Value;
                            string level3NodeName = level3Node.Attributes["kdview"].Value;

                            // A langMap holds "code:name" entries separated by ';', and only
                            // entries whose code matches the requested language are kept. Without
                            // langMap, a single entry is built from the requested language and
                            // kdview.
                            var mylanguages =
                                (level3Node.Attributes["langMap"] != null
                                    ? level3Node.Attributes["langMap"].Value
                                    : language + ":" + level3NodeName).Split(';')
                                    .Select(langm => new { langm, lang = langm.Split(':')[0] })
                                    .Where(c => language.ToLower().Contains(c.lang.Trim().ToLower()))
                                    .Select(c => c.langm);
                            // The last matching entry wins, e.g. langMap "en:Doors;de:Tueren" with
                            // language "DE" gives "Tueren". With no match the name stays kdview; a
                            // matching entry without ':' throws, which ends the whole load through
                            // the catch.
                            foreach (string s in mylanguages)
                            {
                                level3NodeName = s.Split(':')[1];
                            } 
                            // Without langMap the name is set back to kdview, so the built entry
                            // never changes the result.
                            if (level3Node.Attributes["langMap"] == null)
                            {
                                level3NodeName = level3Node.Attributes["kdview"].Value;
                            }

                            _list.Add(new ProjectItem()
                            {
                                Name = level3NodeName,
                                Parent = level2NodeId,
                                Id = level3NodeId,
                                Title = level3NodeTitle,
                            });

                            // Level 4 reuses the level-3 name and title variables; the level-3
                            // item is already added, so overwriting them does not change it.
                            foreach (XmlNode level4Node in level3Node.ChildNodes)
                            {
                                string level4NodeId = level4Node.Attributes["id"].Value;
                                level3NodeName = level4Node.Attributes["kdview"].Value;
                                

                              
                                    // Same langMap rule as level 3, applied only when the
                                    // attribute exists; otherwise the name stays kdview.
                                    if (level4Node.Attributes["langMap"] != null)
                                    {
                                        var allnodes =
                                            level4Node.Attributes["langMap"].Value.Split(';')
                                                .Select(langm => new {langm, lang = langm.Split(':')[0]})
                                                .Where(c => language.ToLower().Contains(c.lang.Trim().ToLower()))
                                                .Select(c => c.langm);
                                        foreach (var s in allnodes)
                                        {
                                            level3NodeName = s.Split(':')[1];
                                        }
                                    }
                                
                                level3NodeTitle = level4Node.Attributes["title"].Value;

                                _list.Add(new ProjectItem()
                                {
                                    Name = level3NodeName,
                                    Parent = level3NodeId,
                                    Id = level4NodeId,
                                    Title = level3NodeTitle,
                                });

                                // add all childien of level4
                                // each level5node represents a language folder
                                // e.g. lang = "FR" or lang = "DEUTSCH"
                                foreach (XmlNode level5Node in level4Node.ChildNodes)
                                {
                                    // The lang attribute is required here; folders whose code does
                                    // not match are skipped whole, so normally only one language's
                                    // leaves enter the list.
                                    string level5NodeLang = level5Node.Attributes["lang"].Value;
                                    if (language.ToLower().Contains(level5NodeLang.Trim().ToLower()))
                                    {
                                        foreach (XmlNode level6Node in level5Node.ChildNodes)
                                        {
                                            string level6NodeId = level6Node.Attributes["id"].Value;
                                            // Name falls back to title and title falls back to
                                            // kdview, so a leaf needs just one of the two; path is
                                            // required.
                                            level3NodeName = level6Node.Attributes["kdview"] != null? level6Node.Attributes["kdview"].Value: level6Node.Attributes["title"].Value;
                                            level3NodeTitle = level6Node.Attributes["title"] != null ? level6Node.Attributes["title"].Value : level6Node.Attributes["kdview"].Value;
                                            string level6NodePath = level6Node.Attributes["path"].Value;

                                            _list.Add(new ProjectItem()
                                            {
                                                Name = level3NodeName,
                                                Parent = level4NodeId,
                                                Id = level6NodeId,
                                                Path = level6NodePath,
                                                Title = level3NodeTitle,
                                            });
                                        }
                                    }
                                }


                            }

                        }
                    }
                }

            }
            catch (Exception e)
            {
                // The exception is not rethrown, so after a failure the list keeps whatever was
                // added before it.
                Logger.LogError("WireViewSelectorService.LoadXmlData() ", e);
            }
        }

        /// <summary>
        /// Returns the items whose Parent equals the given id, in document order; "0" gives the
        /// roots and an unknown id gives an empty list.
        /// </summary>
        public List<ProjectItem> GetChildren(string parent)
        {
            return _list.FindAll(p => p.Parent == parent);
        }

        /// <summary>
        /// Searches only the direct children of parent and returns null when none match.
        /// </summary>
        public ProjectItem GetChildTitle(string parent, string title, bool model = false)
        {
            
            ProjectItem item = null;
            var selected = _list.FindAll(p => p.Parent == parent);
            if (selected.Count > 0) 
            {
                ProjectItem selectedTitle;
                if (model)
                {
                    // With model set, a partial title matches, e.g. "911" finds "911 Carrera"; in
                    // both branches the last match in document order wins.
                    selectedTitle = selected.FindLast(p => p.Title.Contains(title));
                }
                else
                {
                    selectedTitle = selected.FindLast(p => p.Title == title);
                }
                if (selectedTitle != null)
                {
                    item = selectedTitle;
                }
            }
            return item;
        }

        // return the WireView for a path in the project
        // e.g. path="PR000361\DEUTSCH\GEPA\BestellInfo\0000_47_1"
        public string GetTitleForPath(string parent, string path, string language, bool isMotorsport)
        {
            // Stays empty when no leaf matches the path or its folder's language does not match.
            string result = string.Empty;

            var nodelist = GetNodesForPath(parent,path, language, isMotorsport);
           
            if (nodelist.Count > 0)
            {
                // Only the first match is used; the language test below is the same one
                // GetNodesForPath already applied.
                var item = nodelist[0];

                // The path itself is not necessary to be part of the lang, only the folder where it is ?!
                var itemLang = item.ParentNode.Attributes["lang"].Value;
               
                if (language.ToLower().Contains(itemLang.Trim().ToLower()))
                {
                    // Unlike LoadXmlData there is no fallback to title here, and this method has
                    // no catch, so a leaf without kdview throws to the caller.
                    return item.Attributes["kdview"].Value;
                    
                }

            }
     
            return result;
        }

        /// <summary>
        /// Selects level-4 elements whose id equals parent, takes their grandchildren (language
        /// folder, then leaf), and keeps leaves whose path equals the rewritten path exactly and
        /// whose folder language matches. Any error is logged and yields whatever was collected
        /// before it, usually an empty list.
        /// </summary>
        private List<XmlNode> GetNodesForPath(string parent, string path, string language, bool isMotorsport)
        {
            
            List<XmlNode> nodelist = new List<XmlNode>();
            XmlDocument xml = new XmlDocument();
            // This runs before the try, so a null path throws to the caller instead of being
            // logged.
            path = FixLanguageFolderInPath(path, language);
            try
            {
                var configSection = ConfigurationManager.GetSection(WireViewConfigSection.SectionName) as WireViewConfigSection;

                // use motorsport xml file, if exists
                var projectsFile = configSection.DefaultProjectsFile;
                if (isMotorsport)
                {
                    var motorsportProjectsFile = configSection.MotorsportProjectsFile;
                    if (File.Exists(motorsportProjectsFile))
                    {
                        projectsFile = motorsportProjectsFile;
                    }
                }

                xml.Load(projectsFile);
                // Fetch all items with attribute path and value "path"
                XmlNodeList parentNodes = xml.SelectNodes("/spv/dfs/dfsItem/dfsItem/dfsItem/dfsItem");
                List<XmlNode> xlist = parentNodes.Cast<XmlNode>()
                    .Where(n => n.Attributes["id"] != null && n.Attributes["id"].Value == parent)
                    .SelectMany(n => n.SelectNodes("dfsItem/dfsItem").Cast<XmlNode>())
                    .ToList();

                if (xlist.Count > 0)
                {
                    // Every leaf under the chosen parent needs a path attribute; one missing
                    // throws, and the catch returns an empty list.
                    IEnumerable<XmlNode> xmlnodes = xlist.Where(n => n.Attributes["path"].Value == path);
                    var nodes = xmlnodes.ToList();
                    foreach (var item in nodes)
                    {
                        var itemLang = item.ParentNode.Attributes["lang"].Value;
                        if (language.ToLower().Contains(itemLang.Trim().ToLower()))
                        {
                            nodelist.Add(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("WireViewSelectorService.GetNodesForPath() ", e);
            }
            return nodelist;
        }

        /// <summary>
        /// Finds the first of the five language folder names, checked in this order and
        /// case-sensitively, and swaps it for the folder of newLanguage. For example,
        /// "PR000361\DEUTSCH\GEPA\BestellInfo\0000_47_1" with "FR" becomes
        /// "PR000361\FRANZOESISCH\GEPA\BestellInfo\0000_47_1"; a path with none of the names is
        /// returned unchanged.
        /// </summary>
        private string FixLanguageFolderInPath(string path, string newLanguage)
        {
            string result = path;

            if (path.IndexOf("DEUTSCH") >= 0)
            {
                result = ReplaceFolderName(path, "DEUTSCH", newLanguage);
            }
            else if (path.IndexOf("FRANZOESISCH") >= 0)
            {
                result = ReplaceFolderName(path, "FRANZOESISCH", newLanguage);
            }
            else if (path.IndexOf("ITALIENISCH") >= 0)
            {
                result = ReplaceFolderName(path, "ITALIENISCH", newLanguage);
            }
            else if (path.IndexOf("SPANISCH") >= 0)
            {
                result = ReplaceFolderName(path, "SPANISCH", newLanguage);
            }
            else if (path.IndexOf("ENGLISCH") >= 0)
            {
                result = ReplaceFolderName(path, "ENGLISCH", newLanguage);
            }

            return result;
        }

        /// <summary>
        /// Only the exact codes "DE", "FR", "IT" and "ES" pick their folder; any other value,
        /// including "de" or "DEUTSCH", maps to "ENGLISCH". Replace changes every occurrence of
        /// oldLanguage in the path, not just the folder segment.
        /// </summary>
        private string ReplaceFolderName(string path, string oldLanguage, string newLanguage )
        {
            switch (newLanguage)
            {
                case "DE":
                    path = path.Replace(oldLanguage, "DEUTSCH");
                    break;

                case "FR":
                    path = path.Replace(oldLanguage, "FRANZOESISCH");
                    break;

                case "IT":
                    path = path.Replace(oldLanguage, "ITALIENISCH");
                    break;

                case "ES":
                    path = path.Replace(oldLanguage, "SPANISCH");
                    break;

                default:
                    path = path.Replace(oldLanguage, "ENGLISCH");
                    break;
            }
          
            return path;
        }
    }
}
