// Stand-in for AYellowpaper.SerializedCollections.SerializedDictionaryAttribute: the inspector's column names for a
// SerializedDictionary field; inert here.
using System;

namespace AYellowpaper.SerializedCollections
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class SerializedDictionaryAttribute : Attribute
    {
        public readonly string KeyName;
        public readonly string ValueName;

        public SerializedDictionaryAttribute(string keyName = null, string valueName = null)
        {
            KeyName = keyName;
            ValueName = valueName;
        }
    }
}
