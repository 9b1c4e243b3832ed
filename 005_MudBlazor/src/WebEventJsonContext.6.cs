/*
 * Provides System.Text.Json metadata for Blazor's TouchEventArgs and WheelEventArgs through a
 * JsonSerializerContext. TouchEventArgsPropInit builds nine property descriptors. Each one links a
 * CLR member to one of the context's shared type-info properties (Int64, TouchPointArray, Boolean,
 * String) and to static getter and setter lambdas. TouchEventArgsSerializeHandler is a direct
 * writing path that emits the same nine members in the same order and passes each array to
 * TouchPointArraySerializeHandler. The WheelEventArgs property builds its JsonTypeInfo on first
 * access and caches it, preferring a converter found through Options over generated object
 * metadata.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace MudBlazor
{
    internal sealed partial class WebEventJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Returns the per-member metadata the serializer needs for reading JSON, since the
        /// serialize handler below only writes. Array order here is the member order the metadata
        /// reports.
        /// </summary>
        private static JsonPropertyInfo[] TouchEventArgsPropInit(JsonSerializerContext context)
        {
            // The context argument must be a WebEventJsonContext; a different context would make
            // this cast throw InvalidCastException. The cast gives typed access to the shared
            // JsonTypeInfo properties used below.
            var typedContext = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;

            // The length of 9 must match the number of filled slots, info0 through info8. Adding a
            // member means growing this array and assigning the new index.
            var properties = new JsonPropertyInfo[9];

            // Converter null means the value is handled by the metadata in PropertyTypeInfo.
            // JsonPropertyName null means the JSON name comes from PropertyName, after any naming
            // policy in options is applied.
            var info0 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.Int64,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).Detail,
                Setter = static (obj, value) => ((TouchEventArgs)obj).Detail = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Detail",
                JsonPropertyName = null
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // The three TouchPoint[] members all share typedContext.TouchPointArray, so they are
            // read and written the same way. The null-forgiving operator in the getter has no
            // runtime effect.
            var info1 = new JsonPropertyInfoValues<TouchPoint[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.TouchPointArray,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).Touches!,
                Setter = static (obj, value) => ((TouchEventArgs)obj).Touches = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Touches",
                JsonPropertyName = null
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<TouchPoint[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.TouchPointArray,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).TargetTouches!,
                Setter = static (obj, value) => ((TouchEventArgs)obj).TargetTouches = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TargetTouches",
                JsonPropertyName = null
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<TouchPoint[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.TouchPointArray,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).ChangedTouches!,
                Setter = static (obj, value) => ((TouchEventArgs)obj).ChangedTouches = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChangedTouches",
                JsonPropertyName = null
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // The four modifier-key flags reuse the single Boolean type info.
            var info4 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.Boolean,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).CtrlKey,
                Setter = static (obj, value) => ((TouchEventArgs)obj).CtrlKey = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CtrlKey",
                JsonPropertyName = null
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.Boolean,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).ShiftKey,
                Setter = static (obj, value) => ((TouchEventArgs)obj).ShiftKey = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ShiftKey",
                JsonPropertyName = null
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.Boolean,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).AltKey,
                Setter = static (obj, value) => ((TouchEventArgs)obj).AltKey = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AltKey",
                JsonPropertyName = null
            };

            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.Boolean,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).MetaKey,
                Setter = static (obj, value) => ((TouchEventArgs)obj).MetaKey = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MetaKey",
                JsonPropertyName = null
            };

            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // Type is the only string member; it uses the context's String metadata.
            var info8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TouchEventArgs),
                PropertyTypeInfo = typedContext.String,
                Converter = null,
                Getter = static obj => ((TouchEventArgs)obj).Type!,
                Setter = static (obj, value) => ((TouchEventArgs)obj).Type = value,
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
        /// Writes TouchEventArgs straight to the writer without walking property metadata. The key
        /// order matches TouchEventArgsPropInit.
        /// </summary>
        private static void TouchEventArgsSerializeHandler(Utf8JsonWriter writer, TouchEventArgs value)
        {
            // A null instance becomes the JSON literal null instead of an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Number and boolean members use the overloads that write a name and a value together.
            // Each array member needs its own WritePropertyName first, because another handler
            // writes its value.
            writer.WriteNumber(PropName_Detail, value.Detail);
            writer.WritePropertyName(PropName_Touches);
            // TouchPointArraySerializeHandler writes the array value at the writer's current
            // position, right after the property name. The ! does not stop a null array from
            // reaching it.
            TouchPointArraySerializeHandler(writer, value.Touches!);
            writer.WritePropertyName(PropName_TargetTouches);
            TouchPointArraySerializeHandler(writer, value.TargetTouches!);
            writer.WritePropertyName(PropName_ChangedTouches);
            TouchPointArraySerializeHandler(writer, value.ChangedTouches!);
            writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
            writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
            writer.WriteBoolean(PropName_AltKey, value.AltKey);
            writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
            // If Type is null, this writes a JSON null for the Type key rather than leaving the
            // key out.
            writer.WriteString(PropName_Type, value.Type);

            // Closes the object opened before the Detail key. Without it the writer stays inside
            // an unfinished object.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily built type info for WheelEventArgs, stored in _WheelEventArgs.
        /// </summary>
        public JsonTypeInfo<WheelEventArgs> WheelEventArgs
        {
            get
            {
                // Once a build has stored a value, later reads skip construction and return the
                // cached instance.
                if (_WheelEventArgs == null)
                {
                    JsonConverter? customConverter;
                    // Checking Count first skips the converter lookup when no converters are
                    // registered. The assignment inside the condition keeps the converter found
                    // for the next branch.
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(global::Microsoft.AspNetCore.Components.Web.WheelEventArgs))) != null)
                    {
                        // CreateValueInfo hands the whole type to that converter. The property
                        // initializer and serialize handler are then not used for WheelEventArgs.
                        _WheelEventArgs = JsonMetadataServices.CreateValueInfo<WheelEventArgs>(Options, customConverter);
                    }
                    else
                    {
                        // Object metadata: instances come from the parameterless constructor, and
                        // ObjectWithParameterizedConstructorCreator is null.
                        var objectInfo = new JsonObjectInfoValues<WheelEventArgs>
                        {
                            ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.WheelEventArgs(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = static context => WheelEventArgsPropInit((WebEventJsonContext)context),
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = WheelEventArgsSerializeHandler
                        };

                        _WheelEventArgs = JsonMetadataServices.CreateObjectInfo<WheelEventArgs>(Options, objectInfo);
                    }
                }

                // Returns either the converter-based info or the object info, whichever branch set
                // _WheelEventArgs.
                return _WheelEventArgs;
            }
        }
    }
}
