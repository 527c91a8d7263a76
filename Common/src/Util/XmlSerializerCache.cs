/*
 * Keeps one XmlSerializer for each type and root element name, because serializers built with an
 * XmlRootAttribute are not reused by the framework, and each new one would generate its
 * serialization code again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace com.bravarex.piwis.Common.Util
{
    public static class XmlSerializerCache
    {        
        private static readonly Dictionary<string, XmlSerializer> Cache = new Dictionary<string, XmlSerializer>();

        public static XmlSerializer Create(Type type, XmlRootAttribute root)
        {
            // For typeof(string) with root Items the key is System.String:Items; a null root
            // throws here.
            string key = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", type, root.ElementName);

            XmlSerializer serializer;
            if (Cache.TryGetValue(key, out serializer))
            {
                return serializer;
            }

            serializer = new XmlSerializer(type, root);
            Cache.Add(key, serializer);
            return serializer;
        }        
    }
}
