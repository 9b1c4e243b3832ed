/*
 * Supplies System.Text.Json metadata and direct writers for several Blazor web event argument
 * types: pointer, progress, touch point, arrays of touch points and touch events. Each public
 * JsonTypeInfo property builds its metadata on first access and keeps it in a backing field for
 * later calls. If the options hold a runtime converter for the type, that converter is wrapped
 * instead. Otherwise a property initializer describes each member for reading and writing, and a
 * serialize handler writes the members straight to a Utf8JsonWriter. The touch point array
 * metadata takes its element info from the TouchPoint property, and its writer calls the single
 * touch point writer once per element.
 */
using System;
using System.Collections.Concurrent;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
#pragma warning disable CA1806 // Do not ignore method results

namespace MudBlazor
{
    internal sealed partial class WebEventJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Writes a PointerEventArgs as one JSON object with a fixed member order: pointer fields,
        /// then mouse-style coordinates and buttons, then modifier keys and Type. A null argument
        /// becomes a JSON null, not an empty object. The PropName_ names are shared with the other
        /// writers here, so ScreenX, ClientX and PageX come out spelled the same for pointer events
        /// and touch points.
        /// </summary>
        private static void PointerEventArgsSerializeHandler(Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.PointerEventArgs value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Every member is written each time, default values included, because no property is
            // checked or skipped. The object's member order is exactly the order of the calls
            // below.
            writer.WriteStartObject();
            writer.WriteNumber(PropName_PointerId, value.PointerId);
            writer.WriteNumber(PropName_Width, value.Width);
            writer.WriteNumber(PropName_Height, value.Height);
            writer.WriteNumber(PropName_Pressure, value.Pressure);
            writer.WriteNumber(PropName_TiltX, value.TiltX);
            writer.WriteNumber(PropName_TiltY, value.TiltY);
            writer.WriteString(PropName_PointerType, value.PointerType);
            writer.WriteBoolean(PropName_IsPrimary, value.IsPrimary);
            writer.WriteNumber(PropName_Detail, value.Detail);
            writer.WriteNumber(PropName_ScreenX, value.ScreenX);
            writer.WriteNumber(PropName_ScreenY, value.ScreenY);
            writer.WriteNumber(PropName_ClientX, value.ClientX);
            writer.WriteNumber(PropName_ClientY, value.ClientY);
            writer.WriteNumber(PropName_OffsetX, value.OffsetX);
            writer.WriteNumber(PropName_OffsetY, value.OffsetY);
            writer.WriteNumber(PropName_PageX, value.PageX);
            writer.WriteNumber(PropName_PageY, value.PageY);
            writer.WriteNumber(PropName_Button, value.Button);
            writer.WriteNumber(PropName_Buttons, value.Buttons);
            writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
            writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
            writer.WriteBoolean(PropName_AltKey, value.AltKey);
            writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
            writer.WriteString(PropName_Type, value.Type);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds the ProgressEventArgs metadata on first use and returns the cached instance on
        /// every later call. The backing field is the only state, so a second read costs one null
        /// check.
        /// </summary>
        public JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs> ProgressEventArgs
        {
            get
            {
                if (_ProgressEventArgs == null)
                {
                    JsonConverter customConverter;
                    // The Count check skips the converter lookup when no converters are
                    // registered. When a matching converter is found, it handles the whole type as
                    // a single value, and the property initializer and serialize handler below are
                    // never attached.
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs))) != null)
                    {
                        _ProgressEventArgs = JsonMetadataServices.CreateValueInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs>(Options, customConverter);
                    }
                    else
                    {
                        // Without a custom converter, the type is described as an object. The
                        // parameterless constructor is used when reading JSON. The property list
                        // is produced later by ProgressEventArgsPropInit. Strict number handling
                        // means numeric members must be JSON numbers, not quoted strings.
                        var objectInfo = new JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs>
                        {
                            ObjectCreator = () => new global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs(), PropertyMetadataInitializer = ProgressEventArgsPropInit, NumberHandling = JsonNumberHandling.Strict, SerializeHandler = ProgressEventArgsSerializeHandler
                        };
                        _ProgressEventArgs = JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs>(Options, objectInfo);
                    }
                }

                return _ProgressEventArgs;
            }
        }

        /// <summary>
        /// Returns one JsonPropertyInfo per ProgressEventArgs member, in slot order:
        /// LengthComputable, Loaded, Total, Type. The context is cast to WebEventJsonContext so
        /// each member can point at the matching primitive metadata (Boolean, Int64, String) on
        /// this class. The array length of 4 must equal the number of slots filled; a missing slot
        /// would leave a null entry.
        /// </summary>
        private static JsonPropertyInfo[] ProgressEventArgsPropInit(JsonSerializerContext context)
        {
            var info = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;
            var properties = new JsonPropertyInfo[4];
            // Getter and Setter receive the target as object and cast it back to
            // ProgressEventArgs. Passing an object of another type would throw an
            // InvalidCastException.
            var propInfo0 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs), PropertyTypeInfo = info.Boolean, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).LengthComputable, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).LengthComputable = value, PropertyName = "LengthComputable"
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, propInfo0);
            // Loaded and Total are longs and share the Int64 metadata, so both use the same number
            // reading and writing rules.
            var propInfo1 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs), PropertyTypeInfo = info.Int64, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Loaded, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Loaded = value, PropertyName = "Loaded"
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, propInfo1);
            var propInfo2 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs), PropertyTypeInfo = info.Int64, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Total, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Total = value, PropertyName = "Total"
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, propInfo2);
            var propInfo3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs), PropertyTypeInfo = info.String, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Type, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Type = value, PropertyName = "Type"
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, propInfo3);
            return properties;
        }

        /// <summary>
        /// Writes a ProgressEventArgs as an object with four members in the same order as the
        /// property list. For example, a half-finished 200-byte load writes LengthComputable true,
        /// Loaded 100, Total 200 and then Type. A null argument writes a JSON null.
        /// </summary>
        private static void ProgressEventArgsSerializeHandler(Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_LengthComputable, value.LengthComputable);
            writer.WriteNumber(PropName_Loaded, value.Loaded);
            writer.WriteNumber(PropName_Total, value.Total);
            writer.WriteString(PropName_Type, value.Type);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily builds and caches the TouchPoint metadata, following the same steps as
        /// ProgressEventArgs. It is also read by TouchPointArray to supply element metadata, so
        /// that first access builds it too.
        /// </summary>
        public JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint> TouchPoint
        {
            get
            {
                if (_TouchPoint == null)
                {
                    JsonConverter customConverter;
                    // A registered converter for TouchPoint replaces the object description.
                    // TouchPointArray's ElementInfo then refers to that converter-backed metadata.
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint))) != null)
                    {
                        _TouchPoint = JsonMetadataServices.CreateValueInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint>(Options, customConverter);
                    }
                    else
                    {
                        var objectInfo = new JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchPoint>
                        {
                            // Strict number handling applies to the long Identifier and the six
                            // double coordinates alike.
                            ObjectCreator = () => new global::Microsoft.AspNetCore.Components.Web.TouchPoint(), PropertyMetadataInitializer = TouchPointPropInit, NumberHandling = JsonNumberHandling.Strict, SerializeHandler = TouchPointSerializeHandler
                        };
                        _TouchPoint = JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint>(Options, objectInfo);
                    }
                }

                return _TouchPoint;
            }
        }

        /// <summary>
        /// Describes the seven TouchPoint members in slot order: Identifier as a long, then
        /// ScreenX, ScreenY, ClientX, ClientY, PageX and PageY as doubles. Each entry reuses the
        /// shared Int64 or Double metadata from this context, and its getter and setter cast the
        /// object to TouchPoint.
        /// </summary>
        private static JsonPropertyInfo[] TouchPointPropInit(JsonSerializerContext context)
        {
            var info = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;
            var properties = new JsonPropertyInfo[7];
            // Identifier is the only long member. Everything after it uses the Double metadata.
            var propInfo0 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint), PropertyTypeInfo = info.Int64, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).Identifier, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).Identifier = value, PropertyName = "Identifier"
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, propInfo0);
            var propInfo1 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint), PropertyTypeInfo = info.Double, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ScreenX, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ScreenX = value, PropertyName = "ScreenX"
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, propInfo1);
            var propInfo2 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint), PropertyTypeInfo = info.Double, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ScreenY, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ScreenY = value, PropertyName = "ScreenY"
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, propInfo2);
            var propInfo3 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint), PropertyTypeInfo = info.Double, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ClientX, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ClientX = value, PropertyName = "ClientX"
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, propInfo3);
            var propInfo4 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint), PropertyTypeInfo = info.Double, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ClientY, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ClientY = value, PropertyName = "ClientY"
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, propInfo4);
            var propInfo5 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint), PropertyTypeInfo = info.Double, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).PageX, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).PageX = value, PropertyName = "PageX"
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, propInfo5);
            var propInfo6 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint), PropertyTypeInfo = info.Double, Converter = null, Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).PageY, Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).PageY = value, PropertyName = "PageY"
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, propInfo6);
            return properties;
        }

        /// <summary>
        /// Writes one TouchPoint as an object with seven numeric members, in the same order as
        /// TouchPointPropInit. A null point writes a JSON null. This method is also the per-element
        /// writer for TouchPointArraySerializeHandler.
        /// </summary>
        private static void TouchPointSerializeHandler(Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.TouchPoint value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // All seven members are written even when they are zero. A point at the origin still
            // produces seven members, each holding 0.
            writer.WriteStartObject();
            writer.WriteNumber(PropName_Identifier, value.Identifier);
            writer.WriteNumber(PropName_ScreenX, value.ScreenX);
            writer.WriteNumber(PropName_ScreenY, value.ScreenY);
            writer.WriteNumber(PropName_ClientX, value.ClientX);
            writer.WriteNumber(PropName_ClientY, value.ClientY);
            writer.WriteNumber(PropName_PageX, value.PageX);
            writer.WriteNumber(PropName_PageY, value.PageY);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily builds and caches metadata for TouchPoint[]. Reading the TouchPoint property for
        /// ElementInfo builds the element metadata first if it is not cached yet.
        /// </summary>
        public JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]> TouchPointArray
        {
            get
            {
                if (_TouchPointArray == null)
                {
                    JsonConverter customConverter;
                    // A converter registered for the array type wins over the element-based
                    // description. Any converter for TouchPoint alone only affects elements
                    // through ElementInfo.
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint[]))) != null)
                    {
                        _TouchPointArray = JsonMetadataServices.CreateValueInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]>(Options, customConverter);
                    }
                    else
                    {
                        // ObjectCreator is null and KeyInfo is null because an array has no keys
                        // and is created by the array metadata, not a parameterless constructor.
                        var collectionInfo = new JsonCollectionInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]>
                        {
                            ObjectCreator = null, KeyInfo = null, ElementInfo = TouchPoint, NumberHandling = JsonNumberHandling.Strict, SerializeHandler = TouchPointArraySerializeHandler
                        };
                        // The type argument here is the element type TouchPoint, not the array
                        // type, while the result is stored as metadata for TouchPoint[].
                        _TouchPointArray = JsonMetadataServices.CreateArrayInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint>(Options, collectionInfo);
                    }
                }

                return _TouchPointArray;
            }
        }

        /// <summary>
        /// Writes a TouchPoint array as a JSON array, keeping element order. A null array writes
        /// null. An empty array writes []. Each element goes through TouchPointSerializeHandler, so
        /// a null element becomes a null inside the array. For example, two points and a null
        /// produce an array of two objects followed by null.
        /// </summary>
        private static void TouchPointArraySerializeHandler(Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.TouchPoint[] value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            // The indexed loop walks value.Length elements. The writer nests each element object
            // between the start and end markers written around this loop.
            for (int i = 0; i < value.Length; i++)
            {
                TouchPointSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Lazily builds and caches TouchEventArgs metadata using the same converter check and
        /// object description as the other event types. It refers to TouchEventArgsPropInit for its
        /// members and TouchEventArgsSerializeHandler for direct writing.
        /// </summary>
        public JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs> TouchEventArgs
        {
            get
            {
                if (_TouchEventArgs == null)
                {
                    JsonConverter customConverter;
                    // As with the other types, a matching runtime converter takes over the entire
                    // TouchEventArgs value, and the object description is not built.
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs))) != null)
                    {
                        _TouchEventArgs = JsonMetadataServices.CreateValueInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs>(Options, customConverter);
                    }
                    else
                    {
                        var objectInfo = new JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs>
                        {
                            // The parameterless constructor creates the instance when reading.
                            // Strict number handling covers every numeric member the property
                            // initializer reports.
                            ObjectCreator = () => new global::Microsoft.AspNetCore.Components.Web.TouchEventArgs(), PropertyMetadataInitializer = TouchEventArgsPropInit, NumberHandling = JsonNumberHandling.Strict, SerializeHandler = TouchEventArgsSerializeHandler
                        };
                        _TouchEventArgs = JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs>(Options, objectInfo);
                    }
                }

                return _TouchEventArgs;
            }
        }
    }
}
