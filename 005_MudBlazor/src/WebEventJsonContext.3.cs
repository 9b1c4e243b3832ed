/*
 * Supplies System.Text.Json metadata and a direct writer for DragEventArgs, plus lazily cached
 * type metadata for int and ErrorEventArgs, all on WebEventJsonContext. DragEventArgsPropInit
 * builds one property descriptor per member. Each descriptor carries static getter and setter
 * lambdas and the member type's metadata taken from the context, so members are read and written
 * without reflection. DragEventArgsSerializeHandler writes the same members straight to a
 * Utf8JsonWriter in the same order. The Int32 and ErrorEventArgs properties build their
 * JsonTypeInfo on first read from the context's Options and keep it. Each Create_ method first
 * looks for a converter registered in those options and uses it in place of the built-in handling.
 */
#pragma warning disable 168

#nullable disable annotations

namespace MudBlazor
{
    internal sealed partial class WebEventJsonContext : System.Text.Json.Serialization.JsonSerializerContext
    {
        /// <summary>
        /// Returns descriptors for DataTransfer, which is declared on DragEventArgs itself,
        /// followed by sixteen members whose DeclaringType is MouseEventArgs, the base type
        /// DragEventArgs inherits from. The order of the returned array (DataTransfer, Detail,
        /// screen, client, offset and page coordinates, buttons, modifier keys, Type) matches the
        /// write order in DragEventArgsSerializeHandler, so keep both in step when adding a member.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] DragEventArgsPropInit(System.Text.Json.Serialization.JsonSerializerContext context)
        {
            // Every CreatePropertyInfo call below receives these same options, so all seventeen
            // descriptors are bound to the context's JsonSerializerOptions.
            var options = context.Options;
            // The cast assumes the caller passes this context type; any other
            // JsonSerializerContext throws InvalidCastException here, before any descriptor is
            // built. The typed view is needed to reach metadata properties such as DataTransfer,
            // Int64, Double, Boolean and String.
            WebEventJsonContext jsonContext = (WebEventJsonContext)context;
            // Converter is null and PropertyTypeInfo is set, so DataTransfer values are handled by
            // the context's own DataTransfer metadata, which reading jsonContext.DataTransfer may
            // build and cache on first use. The null-forgiving operator in the setter only quiets
            // nullable warnings, so a JSON null is stored as a null DataTransfer. With
            // JsonPropertyName null, the JSON name is derived from PropertyName.
            var objectInfo = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<Microsoft.AspNetCore.Components.Web.DataTransfer>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.DragEventArgs),
                PropertyTypeInfo = jsonContext.DataTransfer,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.DragEventArgs)obj).DataTransfer,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.DragEventArgs)obj).DataTransfer = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DataTransfer",
                JsonPropertyName = null
            };
            // CreatePropertyInfo turns the value bag into a JsonPropertyInfo bound to options; pi1
            // becomes slot 0 of the result.
            var pi1 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<Microsoft.AspNetCore.Components.Web.DataTransfer>(options, objectInfo);
            // Detail, Button and Buttons are long and share jsonContext.Int64. Every getter and
            // setter from here on casts the object to MouseEventArgs, which succeeds for
            // DragEventArgs instances because DragEventArgs derives from that type.
            var objectInfo0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Int64,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Detail,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Detail = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Detail",
                JsonPropertyName = null
            };
            // pi2 (Detail) becomes slot 1, directly after DataTransfer.
            var pi2 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, objectInfo0);
            // The eight coordinate descriptors (ScreenX/Y, ClientX/Y, OffsetX/Y, PageX/Y) differ
            // only in the member they access and its name, and all use jsonContext.Double.
            // NumberHandling null leaves number handling to the type and options defaults.
            var objectInfo1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Double,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenX,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenX = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ScreenX",
                JsonPropertyName = null
            };
            // Slot 2; the coordinates fill slots 2 through 9 in X, Y pairs.
            var pi3 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, objectInfo1);
            var objectInfo2 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Double,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenY,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenY = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ScreenY",
                JsonPropertyName = null
            };
            var pi4 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, objectInfo2);
            // Client coordinates follow the screen pair; only the accessed member and name change.
            var objectInfo3 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Double,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientX,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientX = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ClientX",
                JsonPropertyName = null
            };
            var pi5 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, objectInfo3);
            var objectInfo4 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Double,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientY,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientY = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ClientY",
                JsonPropertyName = null
            };
            var pi6 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, objectInfo4);
            // Offset coordinates, again a double pair sharing jsonContext.Double.
            var objectInfo5 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Double,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetX,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetX = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OffsetX",
                JsonPropertyName = null
            };
            var pi7 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, objectInfo5);
            var objectInfo6 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Double,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetY,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetY = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OffsetY",
                JsonPropertyName = null
            };
            var pi8 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, objectInfo6);
            // Page coordinates close the coordinate block at slots 8 and 9.
            var objectInfo7 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Double,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageX,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageX = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PageX",
                JsonPropertyName = null
            };
            var pi9 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, objectInfo7);
            var objectInfo8 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Double,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageY,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageY = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PageY",
                JsonPropertyName = null
            };
            var pi10 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, objectInfo8);
            // Button is long, like Detail, so a JSON number read here must fit in Int64 or reading
            // fails.
            var objectInfo9 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Int64,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Button,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Button = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Button",
                JsonPropertyName = null
            };
            var pi11 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, objectInfo9);
            // Buttons, the second long member, goes to slot 11 just after Button.
            var objectInfo10 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Int64,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Buttons,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Buttons = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Buttons",
                JsonPropertyName = null
            };
            var pi12 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, objectInfo10);
            // The four modifier-key flags use Boolean metadata, so they map to JSON true and false
            // tokens; a number such as 1 is not accepted for them.
            var objectInfo11 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Boolean,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).CtrlKey,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).CtrlKey = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CtrlKey",
                JsonPropertyName = null
            };
            var pi13 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, objectInfo11);
            var objectInfo12 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Boolean,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ShiftKey,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ShiftKey = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShiftKey",
                JsonPropertyName = null
            };
            var pi14 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, objectInfo12);
            var objectInfo13 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Boolean,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).AltKey,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).AltKey = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AltKey",
                JsonPropertyName = null
            };
            var pi15 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, objectInfo13);
            var objectInfo14 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.Boolean,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MetaKey,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MetaKey = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MetaKey",
                JsonPropertyName = null
            };
            var pi16 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, objectInfo14);
            // Type is a string; as with DataTransfer, the setter stores null when the JSON value
            // is null.
            var objectInfo15 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                PropertyTypeInfo = jsonContext.String,
                Converter = null,
                Getter = static obj => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Type,
                Setter = static (obj, value) => ((Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null
            };
            var pi17 = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo15);
            // The length 17 must equal the number of descriptors assigned below: one from
            // DragEventArgs plus sixteen from MouseEventArgs. A new member needs a larger array
            // and one more assignment.
            var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[17];
            // Slot positions follow the pi numbering, one lower each, which keeps DataTransfer
            // first.
            properties[0] = pi1;
            properties[1] = pi2;
            properties[2] = pi3;
            properties[3] = pi4;
            properties[4] = pi5;
            properties[5] = pi6;
            properties[6] = pi7;
            properties[7] = pi8;
            properties[8] = pi9;
            properties[9] = pi10;
            properties[10] = pi11;
            properties[11] = pi12;
            properties[12] = pi13;
            properties[13] = pi14;
            properties[14] = pi15;
            properties[15] = pi16;
            properties[16] = pi17;
            // The array goes back to the library as the type's full property list; any member
            // missing from it is neither read nor written through this metadata.
            return properties;
        }

        /// <summary>
        /// Chooses how int values are converted. A converter registered in options for int takes
        /// precedence over the built-in one. For example, with a JsonConverter&lt;int&gt; that
        /// writes quoted strings, the value 5 would be serialized as "5"; with no such converter it
        /// is written as the number 5.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> Create_Int32(System.Text.Json.JsonSerializerOptions options)
        {
            // Declared without a value because it is assigned inside the condition, and only when
            // that lookup runs.
            System.Text.Json.Serialization.JsonConverter converter;
            // The Count > 0 test short-circuits, so GetRuntimeProvidedCustomConverter, which
            // searches options.Converters for one whose CanConvert accepts int, runs only when
            // converters were registered. With an empty list the built-in path below is taken
            // directly.
            if (options.Converters.Count > 0 && (converter = GetRuntimeProvidedCustomConverter(typeof(int))) != null)
            {
                // CreateValueInfo treats int as a single value handled entirely by the found
                // converter.
                return System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<int>(options, converter);
            }

            // JsonMetadataServices.Int32Converter is the library's standard converter, reading and
            // writing int as a JSON number.
            return System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<int>(options, System.Text.Json.Serialization.Metadata.JsonMetadataServices.Int32Converter);
        }

        /// <summary>
        /// Writes a DragEventArgs directly with Utf8JsonWriter, without going through the
        /// per-property descriptors. Property names come from the PropName_ values, and the field
        /// order mirrors DragEventArgsPropInit.
        /// </summary>
        private static void DragEventArgsSerializeHandler(System.Text.Json.Utf8JsonWriter writer, Microsoft.AspNetCore.Components.Web.DragEventArgs? value)
        {
            // A null argument becomes a JSON null instead of a NullReferenceException on the first
            // member read.
            if (value == null)
            {
                writer.WriteNullValue();
                // Returning here keeps the writer from opening an object after the null token,
                // which would produce two values where one is expected.
                return;
            }

            // The start and end calls must bracket every write below. Without either, the object
            // is left unbalanced, and a validating writer throws on the next token that breaks
            // JSON structure.
            writer.WriteStartObject();
            // WritePropertyName writes only the name, so the next call must supply exactly one
            // value for it.
            writer.WritePropertyName(PropName_DataTransfer);
            // Nested writing is delegated so the DataTransfer shape is defined in one place and
            // reused here.
            DataTransferSerializeHandler(writer, value.DataTransfer);
            // Detail, Button and Buttons are long and written as JSON integers. The double
            // coordinates go through WriteNumber as well, and Utf8JsonWriter rejects NaN or
            // infinity with an ArgumentException.
            writer.WriteNumber(PropName_Detail, value.Detail);
            writer.WriteNumber(PropName_ScreenX, value.ScreenX);
            writer.WriteNumber(PropName_ScreenY, value.ScreenY);
            writer.WriteNumber(PropName_ClientX, value.ClientX);
            writer.WriteNumber(PropName_ClientY, value.ClientY);
            writer.WriteNumber(PropName_OffsetX, value.OffsetX);
            writer.WriteNumber(PropName_OffsetY, value.OffsetY);
            writer.WriteNumber(PropName_PageX, value.PageX);
            writer.WriteNumber(PropName_PageY, value.PageY);
            // Button and Buttons come after all eight coordinates, matching slots 10 and 11 of the
            // descriptor array.
            writer.WriteNumber(PropName_Button, value.Button);
            writer.WriteNumber(PropName_Buttons, value.Buttons);
            // Modifier flags are written as JSON true or false literals, never as numbers.
            writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
            writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
            writer.WriteBoolean(PropName_AltKey, value.AltKey);
            writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
            // WriteString writes a JSON null when Type is null, so the property is always present
            // in the output.
            writer.WriteString(PropName_Type, value.Type);
            // The object is closed and the writer is ready for the caller's next token; nothing is
            // flushed here.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization metadata for the provided type.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> Int32
        {
            // Read by the serializer whenever int metadata is requested from this context.
            get
            {
                // The ??= operator builds the metadata on first access with the context's Options
                // and stores it in _Int32, so later reads return the same instance. Because ??= is
                // not atomic, concurrent first reads may each build one, and the field keeps
                // whichever assignment happens last.
                return _Int32 ??= Create_Int32(Options);
            }
        }

        /// <summary>
        /// Builds ErrorEventArgs metadata in one of two forms: a value info that wraps a user
        /// converter, or full object metadata with a creator, property initializer and direct
        /// writer.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<Microsoft.AspNetCore.Components.Web.ErrorEventArgs> Create_ErrorEventArgs(System.Text.Json.JsonSerializerOptions options)
        {
            // This is the same short-circuit as in Create_Int32. The `is { } customConverter`
            // pattern tests for non-null and binds the converter in one step.
            if (options.Converters.Count > 0 && GetRuntimeProvidedCustomConverter(typeof(Microsoft.AspNetCore.Components.Web.ErrorEventArgs)) is { } customConverter)
            {
                // When a custom converter is present it handles the whole object, so no creator,
                // property metadata or direct writer is registered.
                return System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<Microsoft.AspNetCore.Components.Web.ErrorEventArgs>(options, customConverter);
            }

            // NumberHandling Strict means numeric members are read only from JSON number tokens
            // and written only as numbers, so a quoted "3" for a numeric member fails instead of
            // being parsed.
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<Microsoft.AspNetCore.Components.Web.ErrorEventArgs>
            {
                // Reading creates instances with the parameterless constructor, then fills members
                // through the setters supplied by ErrorEventArgsPropInit. The
                // parameterized-constructor entries are null, so no constructor arguments are
                // bound from JSON.
                ObjectCreator = static () => new Microsoft.AspNetCore.Components.Web.ErrorEventArgs(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = ErrorEventArgsPropInit,
                ConstructorParameterMetadataInitializer = null,
                NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.Strict,
                SerializeHandler = WebEventJsonContext.ErrorEventArgsSerializeHandler
            };

            // ErrorEventArgsPropInit is handed over as a delegate rather than called here.
            // ErrorEventArgsSerializeHandler becomes the direct writer for this type.
            return System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<Microsoft.AspNetCore.Components.Web.ErrorEventArgs>(options, objectInfo);
        }

        /// <summary>
        /// Defines the source generated JSON serialization metadata for the provided type.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<Microsoft.AspNetCore.Components.Web.ErrorEventArgs> ErrorEventArgs
        {
            // Read by the serializer whenever ErrorEventArgs metadata is requested from this
            // context.
            get
            {
                // The metadata is cached in _ErrorEventArgs on first read, with the same caveat as
                // Int32 about concurrent first reads, so the converter lookup and object setup run
                // once in the normal case.
                return _ErrorEventArgs ??= Create_ErrorEventArgs(Options);
            }
        }
    }
}
