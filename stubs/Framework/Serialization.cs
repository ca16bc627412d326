// Stand-in for the vendor framework's serialization: the raw WCF request body as text or bytes, business
// entities read from and written to XML (root named after the type) or JSON through Newtonsoft.Json, and
// the filter that masks secrets in logged messages.
using System;
using System.Collections;
using System.Linq;
using System.ServiceModel.Channels;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Personify.DataServices.Common.Interfaces;

namespace Personify.DataServices.Serialization
{
    public enum SourceFormatEnum
    {
        Xml = 0,
        XML = Xml,
        Json = 1,
        JSON = Json
    }

    public static class CodingExtensions
    {
        /// <summary>The raw body, which WCF's raw mode carries as one base64 Binary element.</summary>
        public static byte[] ToByteArray(this Message message)
        {
            if (message.IsEmpty)
            {
                return new byte[0];
            }
            using (var reader = message.GetReaderAtBodyContents())
            {
                return Convert.FromBase64String(reader.ReadElementContentAsString());
            }
        }

        public static string ToReadableString(this Message message)
        {
            return Encoding.UTF8.GetString(message.ToByteArray());
        }

        public static T ToBusinessEntity<T>(this string content, SourceFormatEnum format) where T : BusinessEntity
        {
            return (T)content.ToBusinessEntity(typeof(T), format);
        }

        public static object ToBusinessEntity(this string content, Type type, SourceFormatEnum format)
        {
            var token = format == SourceFormatEnum.Json
                ? JToken.Parse(content)
                : JToken.Parse(JsonConvert.SerializeXNode(XElement.Parse(content), Formatting.None, true));
            var fields = token as JObject ?? new JObject();

            // A list written as XML with one element reads back as a single object.
            foreach (var property in type.GetProperties().Where(p => p.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(p.PropertyType)))
            {
                var value = fields[property.Name];
                if (value != null && value.Type == JTokenType.Object)
                {
                    fields[property.Name] = new JArray(value);
                }
            }
            return fields.ToObject(type);
        }

        public static string Serialize(this BusinessEntity entity, SourceFormatEnum format)
        {
            var json = JsonConvert.SerializeObject(entity);
            return format == SourceFormatEnum.Json ? json : JsonConvert.DeserializeXNode(json, entity.GetType().Name).ToString(SaveOptions.DisableFormatting);
        }
    }

    /// <summary>Masks secret values (passwords, card numbers) in request and response text before it is logged.</summary>
    public class SOLogFilter
    {
        private const string Secret = @"\w*(?:Password|Pwd|CardNumber|CCNumber|CVV|SecurityCode)\w*";
        private static readonly Regex XmlSecret = new Regex("<(" + Secret + ")>[^<]*</", RegexOptions.IgnoreCase);
        private static readonly Regex JsonSecret = new Regex("\"(" + Secret + ")\"\\s*:\\s*\"(?:[^\"\\\\]|\\\\.)*\"", RegexOptions.IgnoreCase);

        public string FilterServiceOperationRequest(string content)
        {
            return Filter(content);
        }

        public string FilterServiceOperationResponse(string content)
        {
            return Filter(content);
        }

        public string FilterEntityResponse(string content)
        {
            return Filter(content);
        }

        private static string Filter(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return content;
            }
            content = XmlSecret.Replace(content, "<$1>*****</");
            return JsonSecret.Replace(content, "\"$1\":\"*****\"");
        }
    }
}
