/*
 * Describes the wheel-event argument type to System.Text.Json without reflection and maps each
 * supported type to its stored metadata. WheelEventArgsPropInit builds one property descriptor per
 * serializable member, with typed getters and setters. Each descriptor takes its value type from
 * the context's own Double, Int64, Boolean and String metadata. WheelEventArgsSerializeHandler
 * writes the same twenty members straight to a Utf8JsonWriter, in the same order. GetTypeInfo maps
 * a requested type to the metadata this context holds, and GetRuntimeProvidedCustomConverter looks
 * for a converter registered on the options that can handle a given type.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Components.Web;

namespace MudBlazor
{
    internal sealed partial class WebEventJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Returns twenty property descriptors. Slots 0 to 3 are declared on WheelEventArgs and
        /// slots 4 to 19 on MouseEventArgs, and each getter and setter casts the boxed object back
        /// to its declaring type. The context argument must be a WebEventJsonContext, because the
        /// nested value metadata is read from it.
        /// </summary>
        private static JsonPropertyInfo[] WheelEventArgsPropInit(JsonSerializerContext context)
        {
            // The cast throws InvalidCastException if any other context type is passed in, and
            // typed members such as ctx.Double are only reachable through it.
            var ctx = (WebEventJsonContext)context;
            // Every CreatePropertyInfo call below shares these options, so all descriptors follow
            // the same naming and number settings.
            JsonSerializerOptions options = context.Options;

            // The size must equal the number of slots filled below. When adding or removing a
            // member, change this count and the indexes together, or a slot stays null or an
            // assignment throws IndexOutOfRangeException.
            var properties = new JsonPropertyInfo[20];

            // DeltaX is a double, so its value metadata is ctx.Double. JsonPropertyName is null
            // because no rename is set, so the JSON name comes from PropertyName, passed through
            // the options' naming policy if one is set. With a camel-case policy, for example,
            // DeltaX is written as deltaX.
            var info0 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(WheelEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((WheelEventArgs)obj).DeltaX,
                Setter = static (obj, value) => ((WheelEventArgs)obj).DeltaX = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "DeltaX",
                JsonPropertyName = null
            };

            // CreatePropertyInfo turns the plain value bag into a JsonPropertyInfo bound to the
            // options, and the slot index fixes the member's position in the list.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // DeltaY and DeltaZ follow the same double pattern as DeltaX; only the member each
            // getter and setter touches and the name differ.
            var info1 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(WheelEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((WheelEventArgs)obj).DeltaY,
                Setter = static (obj, value) => ((WheelEventArgs)obj).DeltaY = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "DeltaY",
                JsonPropertyName = null
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(WheelEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((WheelEventArgs)obj).DeltaZ,
                Setter = static (obj, value) => ((WheelEventArgs)obj).DeltaZ = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "DeltaZ",
                JsonPropertyName = null
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // DeltaMode is a long rather than a double, so this entry uses
            // JsonPropertyInfoValues<long> and ctx.Int64. The generic argument, the getter and
            // setter types and PropertyTypeInfo must all agree.
            var info3 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(WheelEventArgs),
                PropertyTypeInfo = ctx.Int64,
                Converter = null,
                Getter = static obj => ((WheelEventArgs)obj).DeltaMode,
                Setter = static (obj, value) => ((WheelEventArgs)obj).DeltaMode = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "DeltaMode",
                JsonPropertyName = null
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // From here on DeclaringType is MouseEventArgs, because these members are declared
            // there. The getter casts to MouseEventArgs, which succeeds for a WheelEventArgs
            // object since WheelEventArgs derives from MouseEventArgs.
            var info4 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Int64,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).Detail,
                Setter = static (obj, value) => ((MouseEventArgs)obj).Detail = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "Detail",
                JsonPropertyName = null
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            // ScreenX through PageY are eight doubles in the order screen, client, offset, page,
            // each X before its Y. The serialize handler writes them in that same order.
            var info5 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).ScreenX,
                Setter = static (obj, value) => ((MouseEventArgs)obj).ScreenX = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "ScreenX",
                JsonPropertyName = null
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).ScreenY,
                Setter = static (obj, value) => ((MouseEventArgs)obj).ScreenY = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "ScreenY",
                JsonPropertyName = null
            };

            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).ClientX,
                Setter = static (obj, value) => ((MouseEventArgs)obj).ClientX = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "ClientX",
                JsonPropertyName = null
            };

            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).ClientY,
                Setter = static (obj, value) => ((MouseEventArgs)obj).ClientY = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "ClientY",
                JsonPropertyName = null
            };

            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            var info9 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).OffsetX,
                Setter = static (obj, value) => ((MouseEventArgs)obj).OffsetX = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "OffsetX",
                JsonPropertyName = null
            };

            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            var info10 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).OffsetY,
                Setter = static (obj, value) => ((MouseEventArgs)obj).OffsetY = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "OffsetY",
                JsonPropertyName = null
            };

            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            var info11 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).PageX,
                Setter = static (obj, value) => ((MouseEventArgs)obj).PageX = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "PageX",
                JsonPropertyName = null
            };

            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            var info12 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Double,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).PageY,
                Setter = static (obj, value) => ((MouseEventArgs)obj).PageY = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "PageY",
                JsonPropertyName = null
            };

            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);

            // Button and Buttons are separate long members with near-identical names, in slots 13
            // and 14. When editing, keep each getter, setter and PropertyName paired with its own
            // member.
            var info13 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Int64,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).Button,
                Setter = static (obj, value) => ((MouseEventArgs)obj).Button = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "Button",
                JsonPropertyName = null
            };

            properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info13);

            var info14 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Int64,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).Buttons,
                Setter = static (obj, value) => ((MouseEventArgs)obj).Buttons = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "Buttons",
                JsonPropertyName = null
            };

            properties[14] = JsonMetadataServices.CreatePropertyInfo(options, info14);

            // The four modifier-key flags use bool values and ctx.Boolean, so they are read and
            // written as JSON true or false.
            var info15 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Boolean,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).CtrlKey,
                Setter = static (obj, value) => ((MouseEventArgs)obj).CtrlKey = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "CtrlKey",
                JsonPropertyName = null
            };

            properties[15] = JsonMetadataServices.CreatePropertyInfo(options, info15);

            var info16 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Boolean,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).ShiftKey,
                Setter = static (obj, value) => ((MouseEventArgs)obj).ShiftKey = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "ShiftKey",
                JsonPropertyName = null
            };

            properties[16] = JsonMetadataServices.CreatePropertyInfo(options, info16);

            var info17 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Boolean,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).AltKey,
                Setter = static (obj, value) => ((MouseEventArgs)obj).AltKey = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "AltKey",
                JsonPropertyName = null
            };

            properties[17] = JsonMetadataServices.CreatePropertyInfo(options, info17);

            var info18 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.Boolean,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).MetaKey,
                Setter = static (obj, value) => ((MouseEventArgs)obj).MetaKey = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "MetaKey",
                JsonPropertyName = null
            };

            properties[18] = JsonMetadataServices.CreatePropertyInfo(options, info18);

            // Type is the only reference-typed member here, so its value metadata is ctx.String,
            // and the setter can receive null when the JSON holds null.
            var info19 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(MouseEventArgs),
                PropertyTypeInfo = ctx.String,
                Converter = null,
                Getter = static obj => ((MouseEventArgs)obj).Type,
                Setter = static (obj, value) => ((MouseEventArgs)obj).Type = value,
                IgnoreCondition =  default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling =  default,
                PropertyName = "Type",
                JsonPropertyName = null
            };

            properties[19] = JsonMetadataServices.CreatePropertyInfo(options, info19);
            // The array's order is the order the serializer sees the members in, from slot 0
            // (DeltaX) to slot 19 (Type).
            return properties;
        }

        /// <summary>
        /// Writes a WheelEventArgs as one JSON object directly, without going through the property
        /// descriptors. It emits the members in the same order WheelEventArgsPropInit lists them,
        /// so the two must be kept in step when members change.
        /// </summary>
        private static void WheelEventArgsSerializeHandler(Utf8JsonWriter writer, WheelEventArgs? value)
        {
            // A null argument produces the JSON literal null instead of an object.
            if (value == null)
            {
                writer.WriteNullValue();
                // Returning here keeps the writer from starting an object after a complete null
                // value has already been written.
                return;
            }

            // Every write call below adds a name and value inside this object, so WriteEndObject
            // must follow them to balance it.
            writer.WriteStartObject();

            // Names come from prebuilt property-name values rather than plain strings, so no
            // per-call name encoding is done. The members and their order match slots 0 to 19 of
            // WheelEventArgsPropInit.
            writer.WriteNumber(PropName_DeltaX, value.DeltaX);
            writer.WriteNumber(PropName_DeltaY, value.DeltaY);
            writer.WriteNumber(PropName_DeltaZ, value.DeltaZ);
            // DeltaMode is a long, so it goes out as a JSON integer, for example 1 rather than
            // 1.0. The members above it use the double overload.
            writer.WriteNumber(PropName_DeltaMode, value.DeltaMode);
            // From Detail on, the members are those declared on MouseEventArgs, mirroring slots 4
            // to 19.
            writer.WriteNumber(PropName_Detail, value.Detail);
            writer.WriteNumber(PropName_ScreenX, value.ScreenX);
            writer.WriteNumber(PropName_ScreenY, value.ScreenY);
            writer.WriteNumber(PropName_ClientX, value.ClientX);
            writer.WriteNumber(PropName_ClientY, value.ClientY);
            writer.WriteNumber(PropName_OffsetX, value.OffsetX);
            writer.WriteNumber(PropName_OffsetY, value.OffsetY);
            writer.WriteNumber(PropName_PageX, value.PageX);
            writer.WriteNumber(PropName_PageY, value.PageY);
            // Button and Buttons are both longs and are written as JSON integers.
            writer.WriteNumber(PropName_Button, value.Button);
            writer.WriteNumber(PropName_Buttons, value.Buttons);
            // The modifier flags use WriteBoolean and become JSON true or false.
            writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
            writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
            writer.WriteBoolean(PropName_AltKey, value.AltKey);
            writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
            // Type is the only string member and is written last, with WriteString.
            writer.WriteString(PropName_Type, value.Type);

            // Closing the object balances WriteStartObject; without it the writer is left inside
            // an unfinished object.
            writer.WriteEndObject();
        }

        #region Singleton

        /// <summary>
        /// The default context, from which you can get JsonTypeInfo instances.
        /// </summary>
        public static WebEventJsonContext Default =>
            s_defaultContext ?? (s_defaultContext = new WebEventJsonContext(new JsonSerializerOptions(s_defaultOptions)));

        /// <summary>
        /// The source-generated options associated with this context.
        /// </summary>
        protected override JsonSerializerOptions? GeneratedSerializerOptions { get; } = s_defaultOptions;

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="JsonSerializerContext"/> using the default configuration.
        /// </summary>
        public WebEventJsonContext() : base(null)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="JsonSerializerContext" /> using a provided configuration.
        /// </summary>
        /// <param name="options">The runtime options used by the contained <see cref="JsonTypeInfo" /> instances.</param>
        public WebEventJsonContext(JsonSerializerOptions options) : base(options)
        {
        }

        /// <summary>
        /// Returns the metadata of a type this context holds, or null for any other type.
        /// </summary>
        public override JsonTypeInfo? GetTypeInfo(Type type)
        {
            // Each check tests exact type equality, so a subclass is not matched by its base
            // type's entry. WheelEventArgs has its own entry even though it derives from
            // MouseEventArgs, and an unlisted subclass falls through to null. Because matches are
            // exact, the order of the checks does not change the result.
            if (type == typeof(EventArgs))
                return EventArgs;
            // ChangeEventArgs is written with its full namespace because it lives in
            // Microsoft.AspNetCore.Components, which is not among the imported namespaces.
            if (type == typeof(Microsoft.AspNetCore.Components.ChangeEventArgs))
                return ChangeEventArgs;
            if (type == typeof(ClipboardEventArgs))
                return ClipboardEventArgs;
            if (type == typeof(DragEventArgs))
                return DragEventArgs;
            if (type == typeof(Microsoft.AspNetCore.Components.Web.ErrorEventArgs))
                return ErrorEventArgs;
            if (type == typeof(FocusEventArgs))
                return FocusEventArgs;
            if (type == typeof(KeyboardEventArgs))
                return KeyboardEventArgs;
            if (type == typeof(MouseEventArgs))
                return MouseEventArgs;
            if (type == typeof(PointerEventArgs))
                return PointerEventArgs;
            if (type == typeof(ProgressEventArgs))
                return ProgressEventArgs;
            if (type == typeof(TouchEventArgs))
                return TouchEventArgs;
            if (type == typeof(WheelEventArgs))
                return WheelEventArgs;
            // Element types and their array types are separate entries, so TouchPoint and
            // TouchPoint[] each map to their own metadata. The same holds for DataTransferItem and
            // for string.
            if (type == typeof(TouchPoint))
                return TouchPoint;
            if (type == typeof(TouchPoint[]))
                return TouchPointArray;
            if (type == typeof(DataTransfer))
                return DataTransfer;
            if (type == typeof(DataTransferItem))
                return DataTransferItem;
            if (type == typeof(DataTransferItem[]))
                return DataTransferItemArray;
            // From here on, the primitive entries return the same metadata objects that
            // WheelEventArgsPropInit uses as PropertyTypeInfo for its members.
            if (type == typeof(bool))
                return Boolean;
            if (type == typeof(double))
                return Double;
            if (type == typeof(int))
                return Int32;
            if (type == typeof(long))
                return Int64;
            // The object entry matches only when the requested type is exactly object, not any
            // type assignable to it.
            if (type == typeof(object))
                return Object;
            if (type == typeof(float))
                return Single;
            if (type == typeof(string))
                return String;
            if (type == typeof(string[]))
                return StringArray;
            // Any type not listed, for example decimal or List<int>, gets null, meaning this
            // context holds no metadata for it.
            return null;
        }

        /// <summary>
        /// Returns the first converter registered on the context's options that can handle the
        /// given type, or null if none can. A converter factory is resolved into the concrete
        /// converter it creates for that type.
        /// </summary>
        private JsonConverter? GetRuntimeProvidedCustomConverter(Type type)
        {
            // Options is the JsonSerializerOptions this context was constructed with, so
            // converters added to those options are seen here.
            IList<JsonConverter> converters = Options.Converters;
            // Converters are checked in list order and the first match wins. With [A, B] where
            // both can convert long, A is returned and B is never asked.
            for (int i = 0; i < converters.Count; i++)
            {
                JsonConverter? converter = converters[i];
                if (converter.CanConvert(type))
                {
                    // A factory only produces converters, so it is asked for the concrete one for
                    // this type, using the same options.
                    if (converter is JsonConverterFactory factory)
                    {
                        converter = factory.CreateConverter(type, Options);
                        // A factory must hand back a concrete converter. Null or another factory
                        // would leave nothing usable to convert with, so either result is
                        // rejected.
                        if (converter is null || converter is JsonConverterFactory)
                        {
                            // The message names the factory's runtime type so the registration
                            // that returned the bad result can be found.
                            throw new InvalidOperationException($"The converter '{factory.GetType()}' cannot return null or a JsonConverterFactory instance.");
                        }
                    }

                    // A plain converter is returned as is, while a factory's output is returned in
                    // place of the factory itself.
                    return converter;
                }
            }
            // No registered converter can handle the type, so null tells the caller that nothing
            // was found on the options.
            return null;
        }
    }
}
