/*
 * Reads XML files for lookups: LoadXmlRootElement parses a whole file into its root element, and
 * GetNodeValueByAttribute calls it and then searches the root's direct children. Caught failures
 * are logged through Logger together with the inputs and come back as a null root or an empty
 * string instead of being thrown. Nothing is cached, so each lookup reads the file again.
 */
namespace com.bravarex.piwis.Ipc.Client.Util
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using Logging;
    using Resources;

    public static class Xml
    {
        /// <summary>
        /// Returns null when any of the caught exception types occurs; other exception types still
        /// propagate.
        /// </summary>
        public static XElement LoadXmlRootElement(string filePath)
        {
            XElement rootElement = null;

            try
            {
                // With DTDs prohibited, a file that contains a DOCTYPE raises XmlException, which
                // is logged below and gives null.
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit };
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(filePath, settings))
                {
                    rootElement = XElement.Load(reader);
                }
            }
            catch (ArgumentNullException anEx)
            {
                Logger.LogError(ErrorStrings.ERROR0038, anEx, filePath);
            }
            catch (System.Security.SecurityException sEx)
            {
                Logger.LogError(ErrorStrings.ERROR0038, sEx, filePath);
            }
            catch (System.IO.DirectoryNotFoundException dNFEx)
            {
                Logger.LogError(ErrorStrings.ERROR0038, dNFEx, filePath);
            }
            catch (System.IO.FileNotFoundException fnfEx)
            {
                Logger.LogError(ErrorStrings.ERROR0038, fnfEx, filePath);
            }
            catch (System.UriFormatException ufEx)
            {
                Logger.LogError(ErrorStrings.ERROR0038, ufEx, filePath);
            }
            catch (System.Xml.XmlException xEx)
            {
                Logger.LogError(ErrorStrings.ERROR0038, xEx, filePath);
            }
            catch (InvalidOperationException ioEx)
            {
                Logger.LogError(ErrorStrings.ERROR0038, ioEx, filePath);
            }

            return rootElement;
        }

        public static string GetNodeValueByAttribute(string filePath, string nodeName, string attributeName, string attributeValue)
        {
            XElement el;
            XElement eNodeFilter;
            string result;

            el = Xml.LoadXmlRootElement(filePath);
            // An empty string is returned for a failed load, for no match, and for a caught error
            // alike.
            result = "";

            if (el != null)
            {
                try
                {
                    // For children n with k="a" holding "x" and then "y", the lookup (n, k, a)
                    // returns "x", the first match; a child without the attribute casts to null
                    // and does not match a non-null value.
                    eNodeFilter = el.Elements(nodeName).Where(el2 => (string)el2.Attribute(attributeName) == attributeValue).FirstOrDefault();

                    if (eNodeFilter != null)
                    {
                        result = eNodeFilter.Value;
                    }

                }
                catch (ArgumentNullException anEx)
                {
                    Logger.LogError(ErrorStrings.ERROR0039, anEx, filePath, nodeName, attributeName, attributeValue);
                }
                catch (System.Xml.XmlException xEx)
                {
                    Logger.LogError(ErrorStrings.ERROR0039, xEx, filePath, nodeName, attributeName, attributeValue);
                }
            }
            return result;
        }
    }
}
