using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace MudBlazor
{
    [JsonSerializable(typeof(EventArgs))]
    [JsonSerializable(typeof(ChangeEventArgs))]
    [JsonSerializable(typeof(ClipboardEventArgs))]
    [JsonSerializable(typeof(DragEventArgs))]
    [JsonSerializable(typeof(ErrorEventArgs))]
    [JsonSerializable(typeof(FocusEventArgs))]
    [JsonSerializable(typeof(KeyboardEventArgs))]
    [JsonSerializable(typeof(MouseEventArgs))]
    [JsonSerializable(typeof(PointerEventArgs))]
    [JsonSerializable(typeof(ProgressEventArgs))]
    [JsonSerializable(typeof(TouchEventArgs))]
    [JsonSerializable(typeof(WheelEventArgs))]
    [GeneratedCode("System.Text.Json.SourceGeneration", "6.0.8.17311")]
    internal sealed partial class WebEventJsonContext : JsonSerializerContext
    {
        private JsonTypeInfo<EventArgs> _EventArgs;
        public JsonTypeInfo<EventArgs> EventArgs
        {
            get
            {
                if (_EventArgs == null)
                {
                    JsonConverter customConverter;
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(EventArgs))) != null)
                    {
                        _EventArgs = JsonMetadataServices.CreateValueInfo<EventArgs>(Options, customConverter);
                    }
                    else
                    {
                        JsonObjectInfoValues<EventArgs> objectInfo = new JsonObjectInfoValues<EventArgs>
                        {
                            ObjectCreator = () => new EventArgs(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = EventArgsPropInit,
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = EventArgsSerializeHandler
                        };

                        _EventArgs = JsonMetadataServices.CreateObjectInfo<EventArgs>(Options, objectInfo);
                    }
                }

                return _EventArgs;
            }
        }

        private static JsonPropertyInfo[] EventArgsPropInit(JsonSerializerContext context)
        {
            var typedContext = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;

            JsonPropertyInfo[] properties = System.Array.Empty<JsonPropertyInfo>();

            return properties;
        }

        private static void EventArgsSerializeHandler(Utf8JsonWriter writer, EventArgs value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteEndObject();
        }

        // Object
        public JsonTypeInfo<object> Object
        {
            get
            {
                if (_Object == null)
                {
                    if (Options.Converters.Count > 0)
                    {
                        JsonConverter customConverter;
                        if ((customConverter = GetRuntimeProvidedCustomConverter(typeof(object))) != null)
                        {
                            _Object = JsonMetadataServices.CreateValueInfo<object>(Options, customConverter);
                            return _Object;
                        }
                    }

                    _Object = JsonMetadataServices.CreateValueInfo<object>(Options, JsonMetadataServices.ObjectConverter);
                }

                return _Object;
            }
        }
        private JsonTypeInfo<object> _Object;

        private JsonTypeInfo<ChangeEventArgs> _ChangeEventArgs;
        public JsonTypeInfo<ChangeEventArgs> ChangeEventArgs
        {
            get
            {
                if (_ChangeEventArgs == null)
                {
                    JsonConverter customConverter;
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(ChangeEventArgs))) != null)
                    {
                        _ChangeEventArgs = JsonMetadataServices.CreateValueInfo<ChangeEventArgs>(Options, customConverter);
                    }
                    else
                    {
                        JsonObjectInfoValues<ChangeEventArgs> objectInfo = new JsonObjectInfoValues<ChangeEventArgs>
                        {
                            ObjectCreator = () => new ChangeEventArgs(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = ChangeEventArgsPropInit,
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = null
                        };

                        _ChangeEventArgs = JsonMetadataServices.CreateObjectInfo<ChangeEventArgs>(Options, objectInfo);
                    }
                }

                return _ChangeEventArgs;
            }
        }

        private static JsonPropertyInfo[] ChangeEventArgsPropInit(JsonSerializerContext context)
        {
            var typedContext = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;

            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];

            JsonPropertyInfoValues<object> info0 = new JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChangeEventArgs),
                PropertyTypeInfo = typedContext.Object,
                Converter = null,
                Getter = static obj => ((ChangeEventArgs)obj).Value,
                Setter = static (obj, value) => ((ChangeEventArgs)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<object>(options, info0);

            return properties;
        }

        // String
        public JsonTypeInfo<string> String
        {
            get
            {
                if (_String == null)
                {
                    if (Options.Converters.Count > 0)
                    {
                        JsonConverter customConverter;
                        if ((customConverter = GetRuntimeProvidedCustomConverter(typeof(string))) != null)
                        {
                            _String = JsonMetadataServices.CreateValueInfo<string>(Options, customConverter);
                            return _String;
                        }
                    }

                    _String = JsonMetadataServices.CreateValueInfo<string>(Options, JsonMetadataServices.StringConverter);
                }

                return _String;
            }
        }
        private JsonTypeInfo<string> _String;

        private JsonTypeInfo<ClipboardEventArgs> _ClipboardEventArgs;
        public JsonTypeInfo<ClipboardEventArgs> ClipboardEventArgs
        {
            get
            {
                if (_ClipboardEventArgs == null)
                {
                    JsonConverter customConverter;
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(ClipboardEventArgs))) != null)
                    {
                        _ClipboardEventArgs = JsonMetadataServices.CreateValueInfo<ClipboardEventArgs>(Options, customConverter);
                    }
                    else
                    {
                        JsonObjectInfoValues<ClipboardEventArgs> objectInfo = new JsonObjectInfoValues<ClipboardEventArgs>
                        {
                            ObjectCreator = () => new ClipboardEventArgs(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = ClipboardEventArgsPropInit,
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = ClipboardEventArgsSerializeHandler
                        };

                        _ClipboardEventArgs = JsonMetadataServices.CreateObjectInfo<ClipboardEventArgs>(Options, objectInfo);
                    }
                }

                return _ClipboardEventArgs;
            }
        }

        private static JsonPropertyInfo[] ClipboardEventArgsPropInit(JsonSerializerContext context)
        {
            var typedContext = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;

            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];

            JsonPropertyInfoValues<string> info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ClipboardEventArgs),
                PropertyTypeInfo = typedContext.String,
                Converter = null,
                Getter = static obj => ((ClipboardEventArgs)obj).Type,
                Setter = static (obj, value) => ((ClipboardEventArgs)obj).Type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            return properties;
        }

        private static void ClipboardEventArgsSerializeHandler(Utf8JsonWriter writer, ClipboardEventArgs value)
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

        private JsonTypeInfo<string[]> _StringArray;
        public JsonTypeInfo<string[]> StringArray
        {
            get
            {
                if (_StringArray == null)
                {
                    JsonConverter customConverter;
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(string[]))) != null)
                    {
                        _StringArray = JsonMetadataServices.CreateValueInfo<string[]>(Options, customConverter);
                    }
                    else
                    {
                        JsonCollectionInfoValues<string[]> objectInfo = new JsonCollectionInfoValues<string[]>
                        {
                            ObjectCreator = null,
                            KeyInfo = null,
                            ElementInfo = String,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = StringArraySerializeHandler
                        };

                        _StringArray = JsonMetadataServices.CreateArrayInfo<string>(Options, objectInfo);
                    }
                }

                return _StringArray;
            }
        }

        private static void StringArraySerializeHandler(Utf8JsonWriter writer, string[] value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            for (int i = 0; i < value.Length; i++)
            {
                writer.WriteStringValue(value[i]);
            }

            writer.WriteEndArray();
        }

        private JsonTypeInfo<DataTransferItem> _DataTransferItem;
        public JsonTypeInfo<DataTransferItem> DataTransferItem
        {
            get
            {
                if (_DataTransferItem == null)
                {
                    JsonConverter customConverter;
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(DataTransferItem))) != null)
                    {
                        _DataTransferItem = JsonMetadataServices.CreateValueInfo<DataTransferItem>(Options, customConverter);
                    }
                    else
                    {
                        JsonObjectInfoValues<DataTransferItem> objectInfo = new JsonObjectInfoValues<DataTransferItem>
                        {
                            ObjectCreator = () => new DataTransferItem(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = DataTransferItemPropInit,
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = DataTransferItemSerializeHandler
                        };

                        _DataTransferItem = JsonMetadataServices.CreateObjectInfo<DataTransferItem>(Options, objectInfo);
                    }
                }

                return _DataTransferItem;
            }
        }

        private static JsonPropertyInfo[] DataTransferItemPropInit(JsonSerializerContext context)
        {
            var typedContext = (WebEventJsonContext)context;
            JsonSerializerOptions options = context.Options;

            JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

            JsonPropertyInfoValues<string> info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransferItem),
                PropertyTypeInfo = typedContext.String,
                Converter = null,
                Getter = static obj => ((DataTransferItem)obj).Kind,
                Setter = static (obj, value) => ((DataTransferItem)obj).Kind = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Kind",
                JsonPropertyName = null
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            JsonPropertyInfoValues<string> info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransferItem),
                PropertyTypeInfo = typedContext.String,
                Converter = null,
                Getter = static obj => ((DataTransferItem)obj).Type,
                Setter = static (obj, value) => ((DataTransferItem)obj).Type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            return properties;
        }

        private static void DataTransferItemSerializeHandler(Utf8JsonWriter writer, DataTransferItem value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Kind, value.Kind);
            writer.WriteString(PropName_Type, value.Type);
            writer.WriteEndObject();
        }

        private JsonTypeInfo<DataTransferItem[]> _DataTransferItemArray;
        public JsonTypeInfo<DataTransferItem[]> DataTransferItemArray
        {
            get
            {
                if (_DataTransferItemArray == null)
                {
                    JsonConverter customConverter;
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(DataTransferItem[]))) != null)
                    {
                        _DataTransferItemArray = JsonMetadataServices.CreateValueInfo<DataTransferItem[]>(Options, customConverter);
                    }
                    else
                    {
                        JsonCollectionInfoValues<DataTransferItem[]> objectInfo = new JsonCollectionInfoValues<DataTransferItem[]>
                        {
                            ObjectCreator = null,
                            KeyInfo = null,
                            ElementInfo = DataTransferItem,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = DataTransferItemArraySerializeHandler
                        };

                        _DataTransferItemArray = JsonMetadataServices.CreateArrayInfo<DataTransferItem>(Options, objectInfo);
                    }
                }

                return _DataTransferItemArray;
            }
        }

        private static void DataTransferItemArraySerializeHandler(Utf8JsonWriter writer, DataTransferItem[] value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            for (int i = 0; i < value.Length; i++)
            {
                DataTransferItemSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        private JsonTypeInfo<DataTransfer> _DataTransfer;
        public JsonTypeInfo<DataTransfer> DataTransfer
        {
            get
            {
                if (_DataTransfer == null)
                {
                    JsonConverter customConverter;
                    if (Options.Converters.Count > 0 && (customConverter = GetRuntimeProvidedCustomConverter(typeof(DataTransfer))) != null)
                    {
                        _DataTransfer = JsonMetadataServices.CreateValueInfo<DataTransfer>(Options, customConverter);
                    }
                    else
                    {
                        JsonObjectInfoValues<DataTransfer> objectInfo = new JsonObjectInfoValues<DataTransfer>
                        {
                            ObjectCreator = () => new DataTransfer(),
                            ObjectWithParameterizedConstructorCreator = null,
                            PropertyMetadataInitializer = DataTransferPropInit,
                            ConstructorParameterMetadataInitializer = null,
                            NumberHandling = JsonNumberHandling.Strict,
                            SerializeHandler = DataTransferSerializeHandler
                        };

                        _DataTransfer = JsonMetadataServices.CreateObjectInfo<DataTransfer>(Options, objectInfo);
                    }
                }

                return _DataTransfer;
            }
        }

        private JsonTypeInfo<long> _Int64;
        private JsonTypeInfo<double> _Double;
        private JsonTypeInfo<bool> _Boolean;
        private JsonTypeInfo<DragEventArgs> _DragEventArgs;
        private JsonTypeInfo<int> _Int32;
        private JsonTypeInfo<ErrorEventArgs> _ErrorEventArgs;
        private JsonTypeInfo<FocusEventArgs> _FocusEventArgs;
        private JsonTypeInfo<float> _Single;
        private JsonTypeInfo<KeyboardEventArgs> _KeyboardEventArgs;
        private JsonTypeInfo<MouseEventArgs> _MouseEventArgs;
        private JsonTypeInfo<PointerEventArgs> _PointerEventArgs;
        private JsonTypeInfo<ProgressEventArgs> _ProgressEventArgs;
        private JsonTypeInfo<TouchPoint> _TouchPoint;
        private JsonTypeInfo<TouchPoint[]> _TouchPointArray;
        private JsonTypeInfo<TouchEventArgs> _TouchEventArgs;
        private JsonTypeInfo<WheelEventArgs> _WheelEventArgs;

        private static WebEventJsonContext s_defaultContext;
    }
}
