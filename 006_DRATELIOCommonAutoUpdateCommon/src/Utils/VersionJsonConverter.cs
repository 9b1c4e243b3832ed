/*
 * A System.Text.Json converter for System.Version. It reads an object with major, minor, build and
 * revision fields and writes the version as a dotted string, so input and output use different
 * JSON shapes.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DRATELIO.Common.AutoUpdate.Common.Utils
{
    public class VersionJsonConverter : JsonConverter<Version>
    {
        public override Version Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using var doc = JsonDocument.ParseValue(ref reader);

            var versionObject = JsonSerializer.Deserialize<VersionObject>(doc.RootElement.GetRawText()) ?? VersionObject.Empty;

            return new Version(versionObject.Major, versionObject.Minor, versionObject.Build, Math.Max(0, versionObject.Revision));
        }

        public override void Write(Utf8JsonWriter writer, Version value, JsonSerializerOptions options)
        {
            // Version.ToString omits parts that are unset, e.g. a two-part version is written as
            // "1.2".
            writer.WriteStringValue(value.ToString());
        }

        private class VersionObject
        {
            [JsonPropertyName("major")]
            public int Major { get; set; }

            [JsonPropertyName("minor")]
            public int Minor { get; set; }

            [JsonPropertyName("build")]
            public int Build { get; set; }

            [JsonPropertyName("revision")]
            public int Revision { get; set; }

            public static VersionObject Empty = new()
            {
                Major = 0,
                Minor = 0,
                Build = 0,
                Revision = 0
            };
        }
    }
}
