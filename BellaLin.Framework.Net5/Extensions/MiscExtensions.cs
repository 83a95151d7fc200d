using System;
using System.Text;

namespace BellaLin.Framework.Net5.Extensions
{
    public static class GuidExtensions
    {
        /// <summary>The Guid as 32 upper-case hex digits without dashes.</summary>
        public static string ToUpperCaseUndashedString(this Guid guid) => guid.ToString("N").ToUpperInvariant();
    }

    public static class DateExtensions
    {
        public static string ToDateV2Bridge(this DateTime date) => date.ToString("yyyy-MM-dd");
    }

    public static class ExceptionExtensions
    {
        /// <summary>The messages of the exception and of all its inner exceptions, one per line.</summary>
        public static string CreateFullErrorMessage(this Exception exception)
        {
            var message = new StringBuilder();
            for (var e = exception; e != null; e = e.InnerException)
                message.AppendLine(e.Message);
            return message.ToString().TrimEnd();
        }
    }
}

namespace BellaLin.Framework.Net5.Extensions
{
    using System.Net.Http;
    using System.Text.Json;
    using System.Text.Json.Nodes;
    using System.Threading.Tasks;

    public static class HttpExtensions
    {
        /// <summary>A new request with the method, address, headers, options and content of this one (a request is sent only once).</summary>
        public static async Task<HttpRequestMessage> CloneAsync(this HttpRequestMessage request)
        {
            var clone = new HttpRequestMessage(request.Method, request.RequestUri) { Version = request.Version, VersionPolicy = request.VersionPolicy };
            foreach (var header in request.Headers)
                clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            foreach (var option in request.Options)
                ((System.Collections.Generic.IDictionary<string, object>)clone.Options)[option.Key] = option.Value;
            if (request.Content != null)
            {
                clone.Content = new ByteArrayContent(await request.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
                foreach (var header in request.Content.Headers)
                    clone.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            return clone;
        }
    }

    public static class ObjectTreeExtensions
    {
        /// <summary>The object's public properties as a tree of nodes.</summary>
        public static JsonNode BuildTree(this object value) => JsonSerializer.SerializeToNode(value, value?.GetType() ?? typeof(object));

        public static string ToPrettyString(this JsonNode tree) => tree?.ToJsonString(new JsonSerializerOptions { WriteIndented = true }) ?? "null";
    }
}
