/*
 * Writes a Version as a JSON string and reads it back.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Json converter for Version class
    /// </summary>
    /// <seealso cref="JsonConverter{Version}" />
    public class VersionJsonConverter : JsonConverter<Version>
    {
        /// <summary>
        /// Empty version
        /// </summary>
        private static readonly Version m_emptyVersion = new(0, 0, 0, 0);

        /// <inheritdoc />
        public override Version Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // ParseValue consumes the whole current token, leaving the reader positioned as the
            // serializer expects.
            using var jsonDocument = JsonDocument.ParseValue(ref reader);
            var text = jsonDocument.RootElement.GetString();
            return string.IsNullOrEmpty(text) ? m_emptyVersion : Version.Parse(text);
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, Version value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString());
        }
    }
}
