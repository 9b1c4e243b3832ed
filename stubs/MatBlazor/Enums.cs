// Stand-in for MatBlazor, written from the project's callers.
using Microsoft.AspNetCore.Components;

namespace MatBlazor
{
    public enum MatAppBarSectionAlign { Start, End }

    public enum MatTooltipPosition { Bottom }

    public enum MatProgressCircleSize { Small, Medium }

    public enum MatToastType { Info }

    /// <summary>Handed to a MatTooltip's ChildContent; the element it names is the tooltip's anchor.</summary>
    public class ForwardRef
    {
        public ElementReference Current { get; set; }
    }
}
