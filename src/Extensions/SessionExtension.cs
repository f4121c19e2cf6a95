/*
 * Stores objects in an ASP.NET Core session as JSON strings with Newtonsoft.Json and reads them
 * back by deserializing.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace RalraTra.Common.Extensions
{
    public static class SessionExtension
    {
        public static void SetObjectAsJson(this ISession session, string key, object value)
        {
            session.SetString(key, JsonConvert.SerializeObject(value));
        }

        public static TModel? GetObjectFromJson<TModel>(this ISession session, string key)
        {
            var value = session.GetString(key);
            // A missing key gives default(TModel), which is null for reference types.
            return value == null ? default(TModel) :
                                JsonConvert.DeserializeObject<TModel>(value);
        }
    }
}
