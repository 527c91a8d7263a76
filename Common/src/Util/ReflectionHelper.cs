/*
 * Loads WindowsBase by its strong name once, at type initialization, and looks up enum fields and
 * public methods by name; lookup failures surface as exceptions.
 */
using System;
using System.Reflection;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Resources;

namespace com.bravarex.piwis.Common.Util
{
    public class ReflectionHelper
    {
        public static Assembly WindowsBaseAssembly = Assembly.Load("WindowsBase, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");

        public static object GetEnumValue(Assembly assembly, string typeName, string fieldName)
        {
            Type enumType = assembly.GetType(typeName);
            // An unknown typeName makes GetType return null and this line throw
            // NullReferenceException.
            return enumType.GetField(fieldName).GetValue(enumType);
        }

        public static object InvokeMethod(object obj, Type declaringType, string methodName, object[] parameters)
        {	   
            // GetMethod(name) finds public methods only and throws AmbiguousMatchException on
            // overloads.
            MethodInfo m = declaringType.GetMethod(methodName);
            return m.Invoke(obj, parameters);
        }
    }
}
