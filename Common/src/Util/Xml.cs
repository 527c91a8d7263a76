/*
 * Loads an XML file's root element and reads the text of the first child element whose attribute
 * has a given value. Errors during loading or querying are logged and turned into a null root or
 * an empty string instead of being thrown.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Resources;

namespace com.bravarex.piwis.Common.Util
{
    public static class Xml
    {
        /// <summary>
        /// Returns null after logging when the path is null or malformed as a URI, the file or
        /// folder is missing, a security check denies access, or the XML is invalid; exception
        /// types not caught here still reach the caller.
        /// </summary>
        public static XElement LoadXmlRootElement(string filePath)
        {
            XElement result = null;
            try
            {
                result = XElement.Load(filePath);
            }
            catch (ArgumentNullException exception)
            {
                Logger.LogError(ErrorStrings.ERROR0038, exception, filePath);
            }
            catch (System.Security.SecurityException exception)
            {
                Logger.LogError(ErrorStrings.ERROR0038, exception, filePath);
            }
            catch (System.IO.DirectoryNotFoundException exception)
            {
                Logger.LogError(ErrorStrings.ERROR0038, exception, filePath);
            }
            catch (System.IO.FileNotFoundException exception)
            {
                Logger.LogError(ErrorStrings.ERROR0038, exception, filePath);
            }
            catch (UriFormatException exception)
            {
                Logger.LogError(ErrorStrings.ERROR0038, exception, filePath);
            }
            catch (System.Xml.XmlException exception)
            {
                Logger.LogError(ErrorStrings.ERROR0038, exception, filePath);
            }
            catch (InvalidOperationException exception)
            {
                Logger.LogError(ErrorStrings.ERROR0038, exception, filePath);
            }
            return result;
        }

        public static string GetNodeValueByAttribute(string filePath
                    , string nodeName, string attributeName, string attributeValue)
        {
            XElement el = LoadXmlRootElement(filePath);
            // The result is an empty string when the file cannot load, no element matches or the
            // query fails, so callers cannot tell a missing node from an empty one.
            string result = "";
            if (el != null)
            {
                try
                {
                    // Only direct children of the root are searched. Casting a missing attribute
                    // gives null, so a null attributeValue matches elements that lack the
                    // attribute. Example: for a root whose child n has id "2" and text x, the
                    // arguments n, id and 2 return x.
                    var selResult = el.Elements(nodeName).Where(m => (string)m.Attribute(attributeName) == attributeValue).FirstOrDefault();
                    if (selResult != null)
                    {
                        result = selResult.Value;
                    }

                }
                catch (ArgumentNullException exception)
                {
                    Logger.LogError(ErrorStrings.ERROR0039, exception, filePath, nodeName, attributeName, attributeValue);
                }
                catch (System.Xml.XmlException exception)
                {
                    Logger.LogError(ErrorStrings.ERROR0039, exception, filePath, nodeName, attributeName, attributeValue);
                }

            }
            return result;

        } 
        
        
    }
}
