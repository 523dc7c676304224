// Stand-in for the absent CMS framework that loads the module: form and query-string readers.
// PostHelper reads the posted form fields of the current request, or, when the body is JSON, the fields of that JSON object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Lanravia
{
    public static partial class PostHelper
    {
        public static int GetInt(string name, int defaultValue)
        {
            int value;
            return int.TryParse(GetValue(name), out value) ? value : defaultValue;
        }

        /// <summary>The posted value split on the separator, each part a number; parts that are not numbers are left out.</summary>
        public static List<long> GetLongList(string name, char separator)
        {
            var list = new List<long>();
            foreach (var part in (GetValue(name) ?? "").Split(separator))
            {
                long id;
                if (long.TryParse(part.Trim(), out id)) list.Add(id);
            }
            return list;
        }

        /// <summary>The posted field as text, or null when it was not posted. A JSON array is joined with commas.</summary>
        internal static string GetValue(string name)
        {
            var context = System.Web.HttpContext.Current;
            if (context == null) return null;
            var request = context.Request;
            var value = request.Form[name];
            if (value != null) return value;
            var body = GetJsonBody(context);
            if (body == null) return null;
            var token = body.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value;
            if (token == null || token.Type == JTokenType.Null) return null;
            if (token.Type == JTokenType.Array) return string.Join(",", token.Select(t => t.ToString()));
            return token.Type == JTokenType.Object ? token.ToString() : token.ToObject<string>();
        }

        /// <summary>The request body parsed as a JSON object (read once per request), or null when it is not JSON.</summary>
        static JObject GetJsonBody(System.Web.HttpContext context)
        {
            const string key = "Lanravia.PostHelper.JsonBody";
            if (context.Items.Contains(key)) return context.Items[key] as JObject;
            JObject body = null;
            var request = context.Request;
            if ((request.ContentType ?? "").IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                try
                {
                    body = JToken.Parse(GetPostBodyString(context, request.ContentEncoding ?? Encoding.UTF8)) as JObject;
                }
                catch (Exception)
                {
                    body = null;
                }
            }
            context.Items[key] = body;
            return body;
        }
    }

    public static partial class GetHelper
    {
        /// <summary>The query-string value, or null when it is absent.</summary>
        internal static string GetValue(string name)
        {
            return System.Web.HttpContext.Current?.Request.QueryString[name];
        }
    }
}
