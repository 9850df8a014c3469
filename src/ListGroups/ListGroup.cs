using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace velmeTia.ListGroups
{

    /// <summary>
    /// Only class and style from the captured attributes reach the markup, and the others are
    /// dropped.
    /// </summary>
    public class ListGroup:ComponentBase
    {
        // Attribut qui contient une collection de dictionnaires représentant les attributs supplémentaires du composant
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object>? Attributes { get; set; }

        // Fonction pour obtenir la valeur de l'attribut "class" dans la collection
        protected string GetCssClass()
        {
            // Null or empty values count as absent and yield "".
            if (Attributes is not null && Attributes.TryGetValue("class", out var cssClass) && !string.IsNullOrEmpty(Convert.ToString(cssClass)))
            {
                return $"{cssClass}";
            }
            return "";
        }

        // Fonction pour obtenir la valeur de l'attribut "style" dans la collection
        protected string GetStyle()
        {
            if (Attributes is not null && Attributes.TryGetValue("style", out var style) && !string.IsNullOrEmpty(Convert.ToString(style)))
            {
                return $"{style}";
            }
            return "";
        }

        [Parameter]
        public bool Horizontal { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // list_group_content is always kept, and horizontal is added when Horizontal is true.
            // With Horizontal true and class "mt-2", the result is "list_group_content horizontal
            // mt-2".
            builder.AddAttribute(1, "class", "list_group_content " + (Horizontal ? "horizontal" : "") + " " + GetCssClass());
            builder.AddAttribute(2, "style", GetStyle());
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }
}
