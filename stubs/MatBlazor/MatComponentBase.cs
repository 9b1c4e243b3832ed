// Stand-in for MatBlazor, written from the project's callers.
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace MatBlazor
{
    /// <summary>
    /// Base classes for components: each takes Class, Style, child content and unmatched
    /// attributes. The input base stores a bound value, raises ValueChanged, then notifies any
    /// cascading EditContext. Text is converted with the current culture and dropped when
    /// conversion fails.
    /// </summary>
    public abstract class MatComponentBase : ComponentBase
    {
        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> Attributes { get; set; }

        protected string Css(string own) => string.IsNullOrEmpty(Class) ? own : own + " " + Class;

        // The callers name Material icons (e.g. "more_vert"); MudBlazor carries the same set as SVG.
        protected static MarkupString IconSvg(string icon)
        {
            string name = string.Concat((icon ?? "").Split('_', StringSplitOptions.RemoveEmptyEntries).Select(p => char.ToUpperInvariant(p[0]) + p[1..]));
            var path = typeof(MudBlazor.Icons.Material.Filled).GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as string;
            return new MarkupString($"<svg class=\"mat-icon-svg\" viewBox=\"0 0 24 24\" fill=\"currentColor\" aria-label=\"{icon}\">{path}</svg>");
        }
    }

    public abstract class MatInputComponentBase<T> : MatComponentBase
    {
        [Parameter]
        public T Value { get; set; }

        [Parameter]
        public EventCallback<T> ValueChanged { get; set; }

        [Parameter]
        public Expression<Func<T>> ValueExpression { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool FullWidth { get; set; }

        [CascadingParameter]
        private EditContext EditContext { get; set; }

        protected string CurrentValueString => BindConverter.FormatValue(Value, CultureInfo.CurrentCulture)?.ToString();

        protected async Task SetValueAsync(T value)
        {
            Value = value;
            await ValueChanged.InvokeAsync(value);
            if (EditContext != null && ValueExpression != null)
            {
                EditContext.NotifyFieldChanged(FieldIdentifier.Create(ValueExpression));
            }
        }

        protected Task SetValueAsync(string text) =>
            BindConverter.TryConvertTo(text, CultureInfo.CurrentCulture, out T value) ? SetValueAsync(value) : Task.CompletedTask;
    }
}
