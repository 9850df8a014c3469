/*
 * Shows a one-message dialog by passing its header, colour, size and text to a Modal component,
 * with one centred button labelled "Fermer" under the message. Callers either bind the parameters
 * or call Msg, which sets them and re-renders. The Modal's own close event and the button both
 * lead to Close, which hides the dialog and then runs OnClose.
 */
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using velmeTia;

namespace velmeTia.Modal.Components
{

    public class ModalMsg: ComponentBase
    {
        [Parameter]
        /// <summary>
        /// change le text du header
        /// </summary>
        public string HeaderText { get; set; }

        [Parameter]
        /// <summary>
        /// pour afficher ou caché le modal.
        /// </summary>
        public bool Show { get; set; }

        [Parameter]
        /// <summary>
        /// couleur
        /// </summary>
        public WebColor Color { get; set; } = WebColor.success; 

        [Parameter]
        /// <summary>
        /// fonction quand le modal est fermé
        /// </summary>
        public EventCallback OnClose { get; set; }

        [Parameter]
        public WebSize Size { get; set; } = WebSize.small;
        

        [Parameter]
        /// <summary>
        /// Le text du message
        /// </summary>
        public string ModalMessage { get; set; }

        

        /// <summary>
        /// Empty override: nothing is prepared before the first render.
        /// </summary>
        protected override void OnInitialized()
        {
        }

        /// <summary>
        /// Assigns the fields and renders the modal with them. The colour default here is primary,
        /// unlike the success default of the Color parameter.
        /// </summary>
        public void Msg(string Header, string message, WebColor color = WebColor.primary)
        {
            Show = true;
            HeaderText = Header;
            ModalMessage = message;
            Color = color;
            StateHasChanged();
        }
        /// <summary>
        /// The receiver is a string rather than this component, so invoking the callback does not
        /// re-render anything by itself. Close invokes it with no argument, so Function receives
        /// null.
        /// </summary>
        public void OnCloseSet(Action<object> Function)
        {
            OnClose = EventCallback.Factory.Create("", Function);
        }

        public void Close()
        {
            // When Close runs from a click, Blazor re-renders this component after the handler
            // returns, because those callbacks use this as receiver. The Modal then gets Show as
            // false.
            Show = false;
            OnClose.InvokeAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Modal>(0);
            builder.AddAttribute(1, "Show", Show);
            builder.AddAttribute(2, "HeaderText", HeaderText);
            builder.AddAttribute(3, "Color", Color);
            builder.AddAttribute(4, "Size", Size);
            // Both this close event and the button below end in Close, so OnClose runs whichever
            // way the dialog is dismissed.
            builder.AddAttribute(5, "OnClose", EventCallback.Factory.Create(this, Close));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(7, "div");
                content.AddAttribute(8, "class", "p-1");
                content.AddContent(9, ModalMessage);
                content.CloseElement();

                content.OpenElement(11, "div");
                content.AddAttribute(12, "class", "d-flex justify-content-center m-1");
                content.OpenComponent<Button>(13);
                content.AddAttribute(14, "BGColor", Color);
                // The button's callback passes an argument, which this lambda drops so that it can
                // reuse Close.
                content.AddAttribute(15, "EventCallback", EventCallback.Factory.Create(this, (object _) => Close()));
                content.AddAttribute(16, "ChildContent", (RenderFragment)(label => label.AddContent(17, "Fermer")));
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
