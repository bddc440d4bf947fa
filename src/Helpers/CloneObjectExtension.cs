/*
 * Copies an object by serializing it to JSON with Newtonsoft.Json and reading it back as T, which
 * need not be the source type.
 */
using System;

namespace M.Common.Helpers
{
    public static class CloneObjectExtension
    {
        public static T CloneObject<T>(this Object source)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(source));
        }
    }
}
