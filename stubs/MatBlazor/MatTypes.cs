// Stands in for MatBlazor's plain types that ZalreNix uses: the enums, the sort event, ForwardRef,
// the file entry, the icon names, the theme and the base classes that MainLayout keeps fields of.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;

namespace MatBlazor
{
    public enum MatSortDirection { None, Asc, Desc }

    public enum MatBreakpoint { None, TabletPortraitUp }

    public enum MatHiddenDirection { Up, Down }

    public enum MatAppBarSectionAlign { Start, End }

    public enum MatDrawerMode { Dismissible, Modal }

    public class MatSortChangedEvent
    {
        public string SortId { get; set; }
        public MatSortDirection Direction { get; set; }
    }

    /// <summary>Hands an element of a child component to its parent (MatTooltip → MatIconButton).</summary>
    public class ForwardRef
    {
        public ElementReference Current { get; set; }
    }

    public interface IMatFileUploadEntry
    {
        string Name { get; }
        string Type { get; }
        Task WriteToStreamAsync(Stream stream);
    }

    /// <summary>Material icon names; the components show them as MudBlazor's SVG icon of that name.</summary>
    public static class MatIconNames
    {
        public const string Arrow_back = "arrow_back";
        public const string Cloud_download = "cloud_download";
        public const string Cloud_upload = "cloud_upload";
        public const string Delete = "delete";

        /// <summary>"arrow_back" → Icons.Material.Filled.ArrowBack; an unknown name stays as it is.</summary>
        internal static string ToSvg(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            var field = typeof(MudBlazor.Icons.Material.Filled).GetField(string.Concat(name.Split('_').Select(p => char.ToUpper(p[0]) + p[1..])));
            return field?.GetValue(null) as string ?? name;
        }
    }

    public class MatTheme
    {
        public string Primary { get; set; }

        public event Action Changed;

        public void ThemeHasChanged() => Changed?.Invoke();
    }

    public abstract class BaseMatIconButton : ComponentBase
    {
        public ElementReference Ref { get; protected set; }
    }

    public abstract class BaseMatListItem : ComponentBase
    {
        public ElementReference Ref { get; protected set; }
    }

    public abstract class BaseMatMenu : ComponentBase
    {
        protected bool Opened { get; set; }

        public Task OpenAsync(ElementReference anchor)
        {
            Opened = true;
            StateHasChanged();
            return Task.CompletedTask;
        }
    }

    internal static class Fragments
    {
        /// <summary>The text that a fragment writes, e.g. the icon name inside &lt;MatIcon&gt;.</summary>
        public static string Text(RenderFragment fragment)
        {
            var builder = new RenderTreeBuilder();
            fragment?.Invoke(builder);
            var frames = builder.GetFrames();
            return string.Concat(frames.Array.Take(frames.Count).Where(f => f.FrameType == RenderTreeFrameType.Text).Select(f => f.TextContent));
        }

        /// <summary>Tells the EditForm around a field that its value changed, as Blazor's own inputs do.</summary>
        public static void NotifyChanged<TValue>(EditContext context, Expression<Func<TValue>> field)
        {
            if (context != null && field != null)
                context.NotifyFieldChanged(FieldIdentifier.Create(field));
        }
    }
}
