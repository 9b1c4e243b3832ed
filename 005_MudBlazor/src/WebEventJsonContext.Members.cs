/*
 * Builds System.Text.Json serialization metadata by hand for Blazor's PointerEventArgs.
 * PointerEventArgsPropInit creates one JsonPropertyInfo per pointer property through
 * PointerProperty, passing typed getter and setter lambdas, and then appends the inherited mouse
 * properties from MouseEventArgsPropInit. The primitive type infos (Int64, Single, String,
 * Boolean) are taken from the context instance, so the method must receive a WebEventJsonContext.
 * The static encoded names cover a wide set of web event property names.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Components.Web;

namespace MudBlazor
{
    internal sealed partial class WebEventJsonContext
    {
        /// <summary>
        /// A default options instance kept by the context; the pointer property infos below are
        /// built with the options of the context passed in, not with this instance.
        /// </summary>
        private static readonly JsonSerializerOptions s_defaultOptions = new JsonSerializerOptions();

        /// <summary>
        /// Each name is encoded once at type initialization and kept as JsonEncodedText, so a JSON
        /// writer can emit it as a property name without escaping it again. The names keep the
        /// PascalCase spelling of the .NET properties.
        /// </summary>
        private static readonly JsonEncodedText PropName_AltKey = JsonEncodedText.Encode("AltKey");
        private static readonly JsonEncodedText PropName_Button = JsonEncodedText.Encode("Button");
        private static readonly JsonEncodedText PropName_Buttons = JsonEncodedText.Encode("Buttons");
        private static readonly JsonEncodedText PropName_ChangedTouches = JsonEncodedText.Encode("ChangedTouches");
        private static readonly JsonEncodedText PropName_ClientX = JsonEncodedText.Encode("ClientX");
        private static readonly JsonEncodedText PropName_ClientY = JsonEncodedText.Encode("ClientY");
        private static readonly JsonEncodedText PropName_Code = JsonEncodedText.Encode("Code");
        private static readonly JsonEncodedText PropName_Colno = JsonEncodedText.Encode("Colno");
        private static readonly JsonEncodedText PropName_CtrlKey = JsonEncodedText.Encode("CtrlKey");
        private static readonly JsonEncodedText PropName_DataTransfer = JsonEncodedText.Encode("DataTransfer");
        private static readonly JsonEncodedText PropName_DeltaMode = JsonEncodedText.Encode("DeltaMode");
        private static readonly JsonEncodedText PropName_DeltaX = JsonEncodedText.Encode("DeltaX");
        private static readonly JsonEncodedText PropName_DeltaY = JsonEncodedText.Encode("DeltaY");
        private static readonly JsonEncodedText PropName_DeltaZ = JsonEncodedText.Encode("DeltaZ");
        private static readonly JsonEncodedText PropName_Detail = JsonEncodedText.Encode("Detail");
        private static readonly JsonEncodedText PropName_DropEffect = JsonEncodedText.Encode("DropEffect");
        private static readonly JsonEncodedText PropName_EffectAllowed = JsonEncodedText.Encode("EffectAllowed");
        private static readonly JsonEncodedText PropName_Filename = JsonEncodedText.Encode("Filename");
        private static readonly JsonEncodedText PropName_Files = JsonEncodedText.Encode("Files");
        private static readonly JsonEncodedText PropName_Height = JsonEncodedText.Encode("Height");
        private static readonly JsonEncodedText PropName_Identifier = JsonEncodedText.Encode("Identifier");
        private static readonly JsonEncodedText PropName_IsPrimary = JsonEncodedText.Encode("IsPrimary");
        private static readonly JsonEncodedText PropName_Items = JsonEncodedText.Encode("Items");
        private static readonly JsonEncodedText PropName_Key = JsonEncodedText.Encode("Key");
        private static readonly JsonEncodedText PropName_Kind = JsonEncodedText.Encode("Kind");
        private static readonly JsonEncodedText PropName_LengthComputable = JsonEncodedText.Encode("LengthComputable");
        private static readonly JsonEncodedText PropName_Lineno = JsonEncodedText.Encode("Lineno");
        private static readonly JsonEncodedText PropName_Loaded = JsonEncodedText.Encode("Loaded");
        private static readonly JsonEncodedText PropName_Location = JsonEncodedText.Encode("Location");
        private static readonly JsonEncodedText PropName_Message = JsonEncodedText.Encode("Message");
        private static readonly JsonEncodedText PropName_MetaKey = JsonEncodedText.Encode("MetaKey");
        private static readonly JsonEncodedText PropName_OffsetX = JsonEncodedText.Encode("OffsetX");
        private static readonly JsonEncodedText PropName_OffsetY = JsonEncodedText.Encode("OffsetY");
        private static readonly JsonEncodedText PropName_PageX = JsonEncodedText.Encode("PageX");
        private static readonly JsonEncodedText PropName_PageY = JsonEncodedText.Encode("PageY");
        private static readonly JsonEncodedText PropName_PointerId = JsonEncodedText.Encode("PointerId");
        private static readonly JsonEncodedText PropName_PointerType = JsonEncodedText.Encode("PointerType");
        private static readonly JsonEncodedText PropName_Pressure = JsonEncodedText.Encode("Pressure");
        private static readonly JsonEncodedText PropName_Repeat = JsonEncodedText.Encode("Repeat");
        private static readonly JsonEncodedText PropName_ScreenX = JsonEncodedText.Encode("ScreenX");
        private static readonly JsonEncodedText PropName_ScreenY = JsonEncodedText.Encode("ScreenY");
        private static readonly JsonEncodedText PropName_ShiftKey = JsonEncodedText.Encode("ShiftKey");
        private static readonly JsonEncodedText PropName_TargetTouches = JsonEncodedText.Encode("TargetTouches");
        private static readonly JsonEncodedText PropName_TiltX = JsonEncodedText.Encode("TiltX");
        private static readonly JsonEncodedText PropName_TiltY = JsonEncodedText.Encode("TiltY");
        private static readonly JsonEncodedText PropName_Total = JsonEncodedText.Encode("Total");
        private static readonly JsonEncodedText PropName_Touches = JsonEncodedText.Encode("Touches");
        private static readonly JsonEncodedText PropName_Type = JsonEncodedText.Encode("Type");
        private static readonly JsonEncodedText PropName_Types = JsonEncodedText.Encode("Types");
        private static readonly JsonEncodedText PropName_Width = JsonEncodedText.Encode("Width");

        /// <summary>
        /// PointerEventArgs' own members, followed by those it inherits from MouseEventArgs.
        /// </summary>
        private static JsonPropertyInfo[] PointerEventArgsPropInit(JsonSerializerContext context)
        {
            // The cast gives access to the context's type infos (Int64, Single, String, Boolean);
            // passing any other JsonSerializerContext throws InvalidCastException.
            var ctx = (WebEventJsonContext)context;
            var options = context.Options;
            // Eight pointer-specific properties. Each getter and setter casts the boxed object to
            // PointerEventArgs, so these infos work only on PointerEventArgs instances, and the
            // lambdas are static, so they capture nothing. For example, PointerId uses ctx.Int64,
            // so T is long and the getter returns the event's PointerId as a long; PointerType
            // uses ctx.String and IsPrimary uses ctx.Boolean.
            var properties = new List<JsonPropertyInfo>
            {
                PointerProperty(options, ctx.Int64, "PointerId", static obj => ((PointerEventArgs)obj).PointerId, static (obj, value) => ((PointerEventArgs)obj).PointerId = value),
                PointerProperty(options, ctx.Single, "Width", static obj => ((PointerEventArgs)obj).Width, static (obj, value) => ((PointerEventArgs)obj).Width = value),
                PointerProperty(options, ctx.Single, "Height", static obj => ((PointerEventArgs)obj).Height, static (obj, value) => ((PointerEventArgs)obj).Height = value),
                PointerProperty(options, ctx.Single, "Pressure", static obj => ((PointerEventArgs)obj).Pressure, static (obj, value) => ((PointerEventArgs)obj).Pressure = value),
                PointerProperty(options, ctx.Single, "TiltX", static obj => ((PointerEventArgs)obj).TiltX, static (obj, value) => ((PointerEventArgs)obj).TiltX = value),
                PointerProperty(options, ctx.Single, "TiltY", static obj => ((PointerEventArgs)obj).TiltY, static (obj, value) => ((PointerEventArgs)obj).TiltY = value),
                PointerProperty(options, ctx.String, "PointerType", static obj => ((PointerEventArgs)obj).PointerType, static (obj, value) => ((PointerEventArgs)obj).PointerType = value),
                PointerProperty(options, ctx.Boolean, "IsPrimary", static obj => ((PointerEventArgs)obj).IsPrimary, static (obj, value) => ((PointerEventArgs)obj).IsPrimary = value)
            };
            // MouseEventArgsPropInit receives the same context, so the inherited mouse properties
            // are built against the same options and type infos as the pointer ones.
            properties.AddRange(MouseEventArgsPropInit(context));
            // The list is copied into the array that the property initializer returns.
            return properties.ToArray();
        }

        /// <summary>
        /// Creates one public property descriptor declared on PointerEventArgs. T is inferred from
        /// the type info, so the getter and setter must match it; for example, ctx.Single makes T
        /// float for Width, Height, Pressure, TiltX and TiltY. No JsonPropertyName is set, so the
        /// JSON name derives from name under the options in use.
        /// </summary>
        private static JsonPropertyInfo PointerProperty<T>(JsonSerializerOptions options, JsonTypeInfo<T> typeInfo, string name, Func<object, T> getter, Action<object, T> setter) =>
            JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<T>
            {
                IsProperty = true,
                IsPublic = true,
                DeclaringType = typeof(PointerEventArgs),
                PropertyTypeInfo = typeInfo,
                Getter = getter,
                Setter = setter,
                PropertyName = name
            });
    }
}
