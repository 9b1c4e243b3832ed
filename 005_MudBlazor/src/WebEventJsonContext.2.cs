/*
 * Supplies System.Text.Json metadata for a drag-and-drop event model. It builds property
 * descriptors for DataTransfer, writes a DataTransfer straight to a Utf8JsonWriter as a JSON
 * object, and lazily creates type-info objects for long, double, bool and DragEventArgs. Each
 * type-info property builds its value once, caches it in a backing field and returns the cached
 * value on later reads. When Options holds any converters, a converter it supplies for the type is
 * used first. Nested metadata comes from the same context: String, StringArray and
 * DataTransferItemArray for DataTransfer's members, and DragEventArgsPropInit and
 * DragEventArgsSerializeHandler for DragEventArgs.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Components.Web;

#nullable disable

namespace MudBlazor
{
    internal sealed partial class WebEventJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds one descriptor per DataTransfer property, in the order DropEffect, EffectAllowed,
        /// Files, Items, Types. Each getter and setter casts the incoming object to DataTransfer,
        /// so it must only be applied to DataTransfer instances.
        /// </summary>
        private static JsonPropertyInfo[] DataTransferPropInit(JsonSerializerContext context)
        {
            // The cast throws InvalidCastException for any other context type. Despite its name,
            // this variable is the context, and it is needed to reach the typed accessors String,
            // StringArray and DataTransferItemArray.
            var typeInfo = (WebEventJsonContext)context;
            var options = context.Options;

            // The size 5 must equal the number of descriptors filled below. Adding a property
            // means enlarging this array and assigning the next index, otherwise the assignment
            // throws IndexOutOfRangeException.
            var properties = new JsonPropertyInfo[5];
            // JsonPropertyName is null here, so the JSON name is taken from PropertyName, subject
            // to any naming policy configured in the options.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransfer),
                PropertyTypeInfo = typeInfo.String,
                Converter = null,
                Getter = static obj => ((DataTransfer)obj).DropEffect,
                Setter = static (obj, value) => ((DataTransfer)obj).DropEffect = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "DropEffect",
                JsonPropertyName = null
            };
            // CreatePropertyInfo binds the descriptor values to these options, so the options'
            // settings apply to the property.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransfer),
                PropertyTypeInfo = typeInfo.String,
                Converter = null,
                Getter = static obj => ((DataTransfer)obj).EffectAllowed,
                Setter = static (obj, value) => ((DataTransfer)obj).EffectAllowed = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "EffectAllowed",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            // Files and Types both use the shared StringArray metadata, so a change to how string
            // arrays are handled affects both members.
            var info2 = new JsonPropertyInfoValues<string[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransfer),
                PropertyTypeInfo = typeInfo.StringArray,
                Converter = null,
                Getter = static obj => ((DataTransfer)obj).Files,
                Setter = static (obj, value) => ((DataTransfer)obj).Files = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Files",
                JsonPropertyName = null
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info2);

            // Items takes its element metadata from the DataTransferItemArray accessor on this
            // same context, so nested items resolve through this context rather than through
            // reflection.
            var info3 = new JsonPropertyInfoValues<DataTransferItem[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransfer),
                PropertyTypeInfo = typeInfo.DataTransferItemArray,
                Converter = null,
                Getter = static obj => ((DataTransfer)obj).Items,
                Setter = static (obj, value) => ((DataTransfer)obj).Items = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Items",
                JsonPropertyName = null
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<DataTransferItem[]>(options, info3);

            var info4 = new JsonPropertyInfoValues<string[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransfer),
                PropertyTypeInfo = typeInfo.StringArray,
                Converter = null,
                Getter = static obj => ((DataTransfer)obj).Types,
                Setter = static (obj, value) => ((DataTransfer)obj).Types = value,
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Types",
                JsonPropertyName = null
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string[]>(options, info4);

            return properties;
        }

        /// <summary>
        /// Writes a DataTransfer directly, without reading the descriptors built in
        /// DataTransferPropInit. Renaming, adding or reordering a property therefore has to be done
        /// in both places, or reading and writing will disagree.
        /// </summary>
        private static void DataTransferSerializeHandler(Utf8JsonWriter writer, DataTransfer value)
        {
            // A null DataTransfer becomes a JSON null literal, not an empty object, and nothing
            // further is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Utf8JsonWriter.WriteString writes a JSON null when the string value is null, so a
            // missing DropEffect or EffectAllowed still produces its key.
            writer.WriteString(PropName_DropEffect, value.DropEffect);
            writer.WriteString(PropName_EffectAllowed, value.EffectAllowed);

            // For array members the name is written first and the nested handler then writes only
            // the value. Reversing the two calls would put a value where the writer expects a
            // property name and make it throw.
            writer.WritePropertyName(PropName_Files);
            StringArraySerializeHandler(writer, value.Files);

            writer.WritePropertyName(PropName_Items);
            // Items goes through the DataTransferItemArray handler, which owns how each element
            // and a null array are written.
            DataTransferItemArraySerializeHandler(writer, value.Items);

            writer.WritePropertyName(PropName_Types);
            StringArraySerializeHandler(writer, value.Types);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily creates and caches the metadata for long in _Int64, so the lookup below runs only
        /// on first access.
        /// </summary>
        public JsonTypeInfo<long> Int64
        {
            get
            {
                if (_Int64 == null)
                {
                    // The converter lookup is skipped entirely when Options has no converters.
                    // Both fallback branches build the same metadata from the built-in
                    // Int64Converter.
                    if (Options.Converters.Count > 0)
                    {
                        JsonConverter customConverter;
                        // GetRuntimeProvidedCustomConverter returns a converter from Options that
                        // handles long, or null. A non-null result replaces the built-in
                        // conversion for every long this context handles.
                        if ((customConverter = GetRuntimeProvidedCustomConverter(typeof(long))) != null)
                        {
                            _Int64 = JsonMetadataServices.CreateValueInfo<long>(Options, customConverter);
                        }
                        else
                        {
                            _Int64 = JsonMetadataServices.CreateValueInfo<long>(Options, JsonMetadataServices.Int64Converter);
                        }
                    }
                    else
                    {
                        _Int64 = JsonMetadataServices.CreateValueInfo<long>(Options, JsonMetadataServices.Int64Converter);
                    }
                }
                return _Int64;
            }
        }

        /// <summary>
        /// Follows the same lazy, cached pattern as Int64, using _Double and the built-in
        /// DoubleConverter when Options supplies no converter for double.
        /// </summary>
        public JsonTypeInfo<double> Double
        {
            get
            {
                if (_Double == null)
                {
                    if (Options.Converters.Count > 0)
                    {
                        JsonConverter customConverter;
                        if ((customConverter = GetRuntimeProvidedCustomConverter(typeof(double))) != null)
                        {
                            _Double = JsonMetadataServices.CreateValueInfo<double>(Options, customConverter);
                        }
                        else
                        {
                            _Double = JsonMetadataServices.CreateValueInfo<double>(Options, JsonMetadataServices.DoubleConverter);
                        }
                    }
                    else
                    {
                        _Double = JsonMetadataServices.CreateValueInfo<double>(Options, JsonMetadataServices.DoubleConverter);
                    }
                }
                return _Double;
            }
        }

        /// <summary>
        /// Follows the same lazy, cached pattern, using _Boolean and the built-in BooleanConverter
        /// when Options supplies no converter for bool.
        /// </summary>
        public JsonTypeInfo<bool> Boolean
        {
            get
            {
                if (_Boolean == null)
                {
                    if (Options.Converters.Count > 0)
                    {
                        JsonConverter customConverter;
                        if ((customConverter = GetRuntimeProvidedCustomConverter(typeof(bool))) != null)
                        {
                            _Boolean = JsonMetadataServices.CreateValueInfo<bool>(Options, customConverter);
                        }
                        else
                        {
                            _Boolean = JsonMetadataServices.CreateValueInfo<bool>(Options, JsonMetadataServices.BooleanConverter);
                        }
                    }
                    else
                    {
                        _Boolean = JsonMetadataServices.CreateValueInfo<bool>(Options, JsonMetadataServices.BooleanConverter);
                    }
                }
                return _Boolean;
            }
        }

        /// <summary>
        /// Cached in _DragEventArgs. A converter from Options takes over the whole type; otherwise
        /// object metadata is built from the parameterless constructor, DragEventArgsPropInit and
        /// DragEventArgsSerializeHandler.
        /// </summary>
        public JsonTypeInfo<DragEventArgs> DragEventArgs
        {
            get
            {
                if (_DragEventArgs == null)
                {
                    JsonConverter customConverter;
                    if (Options.Converters.Count > 0)
                    {
                        // With a custom converter, the object metadata below is never built, so
                        // DragEventArgsPropInit and the serialize handler are not used for this
                        // type.
                        if ((customConverter = GetRuntimeProvidedCustomConverter(typeof(DragEventArgs))) != null)
                        {
                            _DragEventArgs = JsonMetadataServices.CreateValueInfo<DragEventArgs>(Options, customConverter);
                        }
                        else
                        {
                            // This block is duplicated in the no-converters branch and the two
                            // must be kept identical. Strict number handling means numeric members
                            // accept only JSON numbers, so a quoted value such as "12" fails to
                            // read.
                            var objectInfo = new JsonObjectInfoValues<DragEventArgs>
                            {
                                ObjectCreator = static () => new DragEventArgs(),
                                ObjectWithParameterizedConstructorCreator = null,
                                PropertyMetadataInitializer = static context => DragEventArgsPropInit(((WebEventJsonContext)context)),
                                ConstructorParameterMetadataInitializer = null,
                                NumberHandling = JsonNumberHandling.Strict,
                                SerializeHandler = static (writer, value) => DragEventArgsSerializeHandler(writer, value),
                            };

                            _DragEventArgs = JsonMetadataServices.CreateObjectInfo<DragEventArgs>(Options, objectInfo);
                        }
                    }
                    else
                    {
                        var objectInfo = new JsonObjectInfoValues<DragEventArgs>
                        {
                            ObjectCreator = static () => new DragEventArgs(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = static context => DragEventArgsPropInit(((WebEventJsonContext)context)),
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = static (writer, value) => DragEventArgsSerializeHandler(writer, value),
                        };

                        // CreateObjectInfo binds the metadata to Options. Deserialization then
                        // calls ObjectCreator and fills the properties through the initializer,
                        // while serialization can use the supplied handler.
                        _DragEventArgs = JsonMetadataServices.CreateObjectInfo<DragEventArgs>(Options, objectInfo);
                    }
                }
                // Later reads return this same cached instance, so changes to Options made after
                // the first read are not picked up here.
                return _DragEventArgs;
            }
        }
    }
}
