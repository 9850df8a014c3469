using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using velmeTia.Buttons;


namespace velmeTia.Modal.Components
{
    public class Modal_NoYes:ComponentBase
    {
        // Attribut qui contient une collection de dictionnaires représentant les attributs supplémentaires du composant
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object>? Attributes { get; set; }

        // Fonction pour obtenir la valeur de l'attribut "class" dans la collection
        protected string GetCssClass()
        {
            // The value is used only when its string conversion is non-empty.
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



        /// <summary>
        /// Permet d'afficher le Modal si il est a true
        /// </summary>
        [Parameter]
        public bool Show { get; set; }


        /// <summary>
        /// Header text si null pas de header sinon header a la couleur selon Color
        /// </summary>
        [Parameter]
        public string Header { get; set; }

        /// <summary>
        /// couleur du modal selon Le parametres la couleur peu changer ou le header est null.
        /// </summary>
        [Parameter]
        public WebColor Color { get; set; } = WebColor.primary;

        /// <summary>
        /// event qui est call on close
        /// </summary> 
        [Parameter]
        public EventCallback Close { get; set; }


        /// <summary>
        /// les boutons la couleur et les evenements
        /// </summary>
        [Parameter]
        public Button_NoYes ButtonNoYes { get; set; }

        /// <summary>
        /// Le texte principale du message
        /// </summary>
        [Parameter]
        public string Text { get; set; }


        // The framework creates components through ActivatorUtilities, which needs this mark to
        // choose between the two constructors.
        [ActivatorUtilitiesConstructor]
        public Modal_NoYes() { }


        /// <summary>
        /// Contrusteur simple du component
        /// </summary>
        /// <param name="header"></param>
        /// <param name="text"></param>
        /// <param name="color"></param>
        /// <param name="buttonNoYes"></param>
        public Modal_NoYes(string header,string text, WebColor color = WebColor.danger,Button_NoYes buttonNoYes=null)
        {
            Show = true;
            Header = header;
            Text = text;
            Color = color;
            // A Button_NoYes is always created here so SetNoYesFunction has a target. The
            // parameterless constructor leaves ButtonNoYes null until it is set as a parameter or
            // captured.
            ButtonNoYes = buttonNoYes ?? new();
        }

        /// <summary>
        /// Set le fonction pour le composant
        /// </summary>
        /// <param name="NoFunction"></param>
        /// <param name="yesFunction"></param>
        public void SetNoYesFunction(Action<object> NoFunction, Action<object> yesFunction)
        {
            // The string receiver means these callbacks trigger no component re-render when
            // invoked. ButtonNoYes must be non-null here.
            ButtonNoYes.No = EventCallback.Factory.Create("", NoFunction);
            ButtonNoYes.Yes = EventCallback.Factory.Create("", yesFunction);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Modal>(0);
            builder.AddAttribute(1, "Show", Show);
            builder.AddAttribute(2, "Color", Color);
            builder.AddAttribute(3, "HeaderText", Header);
            builder.AddAttribute(4, "Size", WebSize.xsmall);
            // Closing the inner modal forwards to the Close parameter. Show is not reset here, so
            // the parent has to set it to false.
            builder.AddAttribute(5, "OnClose", EventCallback.Factory.Create(this, Close));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(7, "center");
                content.OpenElement(8, "label");
                content.AddContent(9, Text);
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(10, "<br>");

                content.OpenElement(11, "div");
                // The class and style captured from unmatched attributes go on the button row, not
                // on the modal. Other captured attributes are not rendered.
                content.AddAttribute(12, "class", "d-flex justify-content-center " + GetCssClass());
                content.AddAttribute(13, "style", GetStyle());
                content.OpenComponent<Button_NoYes>(14);
                content.AddAttribute(15, "Color_No", ButtonNoYes.Color_No);
                content.AddAttribute(16, "Color_Yes", ButtonNoYes.Color_Yes);
                // ButtonNoYes is read at render time, so it must be non-null before the first
                // render.
                content.AddAttribute(17, "No", EventCallback.Factory.Create(this, ButtonNoYes.No));
                content.AddAttribute(18, "Yes", EventCallback.Factory.Create(this, ButtonNoYes.Yes));
                // After render, ButtonNoYes is replaced by the rendered child instance, so later
                // calls to SetNoYesFunction change that live child's callbacks.
                content.AddComponentReferenceCapture(19, reference => ButtonNoYes = (Button_NoYes)reference);
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
