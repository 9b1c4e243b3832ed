// Stand-in for MatBlazor, written from the project's callers.
using Microsoft.AspNetCore.Components;

namespace MatBlazor
{
    public abstract class BaseMatMenu : MatComponentBase
    {
        protected bool IsOpen { get; private set; }

        /// <summary>Opens the menu; it is laid out next to where it is declared, which is beside its anchor.</summary>
        public Task OpenAsync(ElementReference anchor) => SetOpenAsync(true);

        public Task CloseAsync() => SetOpenAsync(false);

        private Task SetOpenAsync(bool open) => InvokeAsync(() =>
        {
            IsOpen = open;
            StateHasChanged();
        });
    }
}
