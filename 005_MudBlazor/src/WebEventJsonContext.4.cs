/*
 * Supplies System.Text.Json metadata for the ErrorEventArgs, FocusEventArgs and KeyboardEventArgs
 * web event types and for float, so these values can be read and written through this context.
 * Each public type-info property builds its JsonTypeInfo lazily on first read and keeps it in a
 * backing field. When the options carry converters and the runtime lookup returns one for the
 * type, that converter wraps the type. Otherwise an object description is assembled from a
 * property initializer, for reading and for metadata-driven writing, and from a serialize handler
 * that writes the members directly. The property initializers read the String, Int32, Single and
 * Boolean infos from the same context instance, so reading one info can populate others.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Components.Web;

namespace MudBlazor
{
    internal sealed partial class WebEventJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the five property descriptors for ErrorEventArgs, in the order Message, Filename,
        /// Lineno, Colno, Type. It has the same shape as FocusEventArgsPropInit and
        /// KeyboardEventArgsPropInit below: it takes the context and returns the array the
        /// serializer uses to bind JSON members to CLR properties.
        /// </summary>
        private static JsonPropertyInfo[] ErrorEventArgsPropInit(JsonSerializerContext context)
        {
            // The cast requires the incoming context to be a WebEventJsonContext, and any other
            // context type throws InvalidCastException. The instance is needed to reach the shared
            // String and Int32 type infos that describe each property's value.
            var instance = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;

            // The array length must match the number of infoN slots filled below. Adding a
            // property without enlarging it throws IndexOutOfRangeException, and enlarging it
            // without filling the new slot leaves a null entry.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];
            // Each JsonPropertyInfoValues describes one CLR property. A null Converter means the
            // value goes through PropertyTypeInfo's converter, and a null JsonPropertyName means
            // the JSON name is taken from PropertyName, subject to any naming policy on the
            // options. The static getter and setter lambdas capture nothing, and the value! in
            // setters only silences nullability warnings.
            var info0 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ErrorEventArgs),
                PropertyTypeInfo = instance.String,
                Converter = null,
                Getter = static obj => ((ErrorEventArgs)obj).Message,
                Setter = static (obj, value) => ((ErrorEventArgs)obj).Message= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Message",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ErrorEventArgs),
                PropertyTypeInfo = instance.String,
                Converter = null,
                Getter = static obj => ((ErrorEventArgs)obj).Filename,
                Setter = static (obj, value) => ((ErrorEventArgs)obj).Filename= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Filename",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Lineno is an int, so it is described with the context's Int32 info instead of
            // String. The null-forgiving operator on a non-nullable int has no effect.
            var info2 = new JsonPropertyInfoValues<int>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ErrorEventArgs),
                PropertyTypeInfo = instance.Int32,
                Converter = null,
                Getter = static obj => ((ErrorEventArgs)obj).Lineno,
                Setter = static (obj, value) => ((ErrorEventArgs)obj).Lineno= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Lineno",
                JsonPropertyName = null
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            var info3 = new JsonPropertyInfoValues<int>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ErrorEventArgs),
                PropertyTypeInfo = instance.Int32,
                Converter = null,
                Getter = static obj => ((ErrorEventArgs)obj).Colno,
                Setter = static (obj, value) => ((ErrorEventArgs)obj).Colno= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Colno",
                JsonPropertyName = null
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            var info4 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ErrorEventArgs),
                PropertyTypeInfo = instance.String,
                Converter = null,
                Getter = static obj => ((ErrorEventArgs)obj).Type,
                Setter = static (obj, value) => ((ErrorEventArgs)obj).Type= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            return properties;
        }

        /// <summary>
        /// Writes an ErrorEventArgs straight to the writer without walking the property array. Its
        /// member names and order must stay in step with ErrorEventArgsPropInit, or the direct path
        /// and the metadata path will produce different JSON for the same object.
        /// </summary>
        private static void ErrorEventArgsSerializeHandler(Utf8JsonWriter writer, ErrorEventArgs value)
        {
            // A null reference becomes the JSON literal null, not an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // Utf8JsonWriter writes a null string value as a JSON null member, so a missing
            // Message still emits its key.
            writer.WriteString(PropName_Message, value.Message);
            writer.WriteString(PropName_Filename, value.Filename);
            // Line and column are written as bare JSON numbers. For example, Lineno 12 becomes 12
            // and not the string "12".
            writer.WriteNumber(PropName_Lineno, value.Lineno);
            writer.WriteNumber(PropName_Colno, value.Colno);
            writer.WriteString(PropName_Type, value.Type);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily built metadata for FocusEventArgs, cached in _FocusEventArgs after the first
        /// read.
        /// </summary>
        public JsonTypeInfo<FocusEventArgs> FocusEventArgs
        {
            get
            {
                // There is no lock around this check. Two threads reading the property for the
                // first time may each build an info, and the later assignment wins. Both results
                // are built from the same options.
                if (_FocusEventArgs == null)
                {
                    // The Count check short-circuits, so the runtime converter lookup only runs
                    // when the options actually hold converters.
                    if (Options.Converters.Count > 0 && (GetRuntimeProvidedCustomConverter(typeof(FocusEventArgs)) is { } custom))
                    {
                        // A custom converter replaces the object description entirely. The
                        // property initializer and serialize handler below are then not used for
                        // this type.
                        _FocusEventArgs = JsonMetadataServices.CreateValueInfo<FocusEventArgs>(Options, custom);
                    }
                    else
                    {
                        // Reading creates the instance through the parameterless constructor and
                        // then assigns properties through the setters from FocusEventArgsPropInit.
                        // No constructor parameters are bound.
                        var objectInfo = new JsonObjectInfoValues<FocusEventArgs>()
                        {
                            ObjectCreator = () => new FocusEventArgs(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = FocusEventArgsPropInit,
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = FocusEventArgsSerializeHandler
                        };
                        _FocusEventArgs = JsonMetadataServices.CreateObjectInfo<FocusEventArgs>(Options, objectInfo);
                    }
                }
                // Returns the cached info, which is never null at this point because both branches
                // above assign it.
                return _FocusEventArgs;
            }
        }

        /// <summary>
        /// FocusEventArgs is described by a single string property, Type.
        /// </summary>
        private static JsonPropertyInfo[] FocusEventArgsPropInit(JsonSerializerContext context)
        {
            var instance = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;

            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];
            var info0 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FocusEventArgs),
                PropertyTypeInfo = instance.String,
                Converter = null,
                Getter = static obj => ((FocusEventArgs)obj).Type,
                Setter = static (obj, value) => ((FocusEventArgs)obj).Type= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            return properties;
        }

        /// <summary>
        /// Writes an object with a single Type member, or the JSON null for a null reference. The
        /// member must stay in step with FocusEventArgsPropInit.
        /// </summary>
        private static void FocusEventArgsSerializeHandler(Utf8JsonWriter writer, FocusEventArgs value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_Type, value.Type);
            writer.WriteEndObject();
        }


        /// <summary>
        /// Float metadata, used by KeyboardEventArgs.Location through KeyboardEventArgsPropInit. It
        /// follows the same lazy pattern as the object infos, but it is a plain value info.
        /// </summary>
        public JsonTypeInfo<float> Single
        {
            get
            {
                if (_Single == null)
                {
                    if (Options.Converters.Count > 0 && (GetRuntimeProvidedCustomConverter(typeof(float)) is { } custom))
                    {
                        _Single = JsonMetadataServices.CreateValueInfo<float>(Options, custom);
                    }
                    else
                    {
                        // Without a custom converter, floats go through the library's built-in
                        // SingleConverter.
                        _Single = JsonMetadataServices.CreateValueInfo<float>(Options, JsonMetadataServices.SingleConverter);
                    }
                }
                return _Single;
            }
        }


        /// <summary>
        /// Lazily built metadata for KeyboardEventArgs, following the same converter-first, then
        /// object-description order as FocusEventArgs.
        /// </summary>
        public JsonTypeInfo<KeyboardEventArgs> KeyboardEventArgs
        {
            get
            {
                if (_KeyboardEventArgs == null)
                {
                    if (Options.Converters.Count > 0 && (GetRuntimeProvidedCustomConverter(typeof(KeyboardEventArgs)) is { } custom))
                    {
                        _KeyboardEventArgs = JsonMetadataServices.CreateValueInfo<KeyboardEventArgs>(Options, custom);
                    }
                    else
                    {
                        // Strict number handling rejects numbers written as JSON strings. For
                        // example, a Location of 1 is accepted, but "1" fails when reading.
                        var objectInfo = new JsonObjectInfoValues<KeyboardEventArgs>()
                        {
                            ObjectCreator = () => new KeyboardEventArgs(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = KeyboardEventArgsPropInit,
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = KeyboardEventArgsSerializeHandler
                        };
                        _KeyboardEventArgs = JsonMetadataServices.CreateObjectInfo<KeyboardEventArgs>(Options, objectInfo);
                    }
                }
                return _KeyboardEventArgs;
            }
        }

        /// <summary>
        /// Builds the nine property descriptors for KeyboardEventArgs, in the order Key, Code,
        /// Location, Repeat, CtrlKey, ShiftKey, AltKey, MetaKey, Type. The array indices must
        /// follow this order, and KeyboardEventArgsSerializeHandler writes the members in the same
        /// sequence.
        /// </summary>
        private static JsonPropertyInfo[] KeyboardEventArgsPropInit(JsonSerializerContext context)
        {
            var instance = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;

            JsonPropertyInfo[] properties = new JsonPropertyInfo[9];
            var info0 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.String,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).Key,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).Key= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Key",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.String,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).Code,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).Code= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Code",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Location is a float, so this descriptor reads instance.Single. On the first call,
            // that read also builds and caches the Single info.
            var info2 = new JsonPropertyInfoValues<float>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.Single,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).Location,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).Location= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Location",
                JsonPropertyName = null
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Repeat and the four modifier flags that follow are bools described by the context's
            // Boolean info. When read, they map to JSON true or false.
            var info3 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.Boolean,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).Repeat,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).Repeat= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Repeat",
                JsonPropertyName = null
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            var info4 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.Boolean,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).CtrlKey,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).CtrlKey= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CtrlKey",
                JsonPropertyName = null
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            var info5 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.Boolean,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).ShiftKey,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).ShiftKey= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShiftKey",
                JsonPropertyName = null
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            var info6 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.Boolean,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).AltKey,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).AltKey= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AltKey",
                JsonPropertyName = null
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            var info7 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.Boolean,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).MetaKey,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).MetaKey= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MetaKey",
                JsonPropertyName = null
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);
            var info8 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(KeyboardEventArgs),
                PropertyTypeInfo = instance.String,
                Converter = null,
                Getter = static obj => ((KeyboardEventArgs)obj).Type,
                Setter = static (obj, value) => ((KeyboardEventArgs)obj).Type= value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
            return properties;
        }

        /// <summary>
        /// Writes a KeyboardEventArgs directly. Strings go out with WriteString, Location with
        /// WriteNumber, and the five flags with WriteBoolean. For example, a press with only Ctrl
        /// held produces true for CtrlKey and false for ShiftKey, AltKey and MetaKey.
        /// </summary>
        private static void KeyboardEventArgsSerializeHandler(Utf8JsonWriter writer, KeyboardEventArgs value)
        {
            // A null reference becomes the JSON literal null, not an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_Key, value.Key);
            writer.WriteString(PropName_Code, value.Code);
            // Location is written as a JSON number through the float overload, so a value of 0
            // appears as 0 and not as a quoted string.
            writer.WriteNumber(PropName_Location, value.Location);
            writer.WriteBoolean(PropName_Repeat, value.Repeat);
            writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
            writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
            writer.WriteBoolean(PropName_AltKey, value.AltKey);
            writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
            // Type is written last, matching its position at index 8 in KeyboardEventArgsPropInit.
            writer.WriteString(PropName_Type, value.Type);
            writer.WriteEndObject();
        }
    }
}
