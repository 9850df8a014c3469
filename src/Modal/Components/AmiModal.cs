using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using velmeTia.Modal.Services;

namespace velmeTia.Modal.Components
{
    public class AmiModal : ComponentBase, IDisposable
    {
        private const string _defaultStyle = "bg-info";
        private const string _defaultPosition = "modal-dialog-centered";
        private const string _defaultSize = "modal-lg";
        private const string _defaultCustomColor = "";

        [Inject] protected IModalService ModalService { get; set; }

        [Parameter]
        public bool HideHeader { get; set; }

        [Parameter]
        public bool HideCloseButton { get; set; }

        [Parameter]
        public bool DisableBackgroundCancel { get; set; }

        [Parameter]
        /// <summary>  
        /// Determines the ID for the modal shown. By default, this will be <b>staticBackdrop</b>.  
        /// </summary>  
        public string Id { get; set; } = "staticBackdrop";

        [Parameter]
        /// <summary>  
        /// Defines the position of the modal as per Bootstrap specifications. Please note that this can manually overridden by specifying the modal style as <b>modal-dialog-centered</b>.  
        /// </summary>  
        public string Position { get; set; }

        [Parameter]
        /// <summary>  
        /// Defines the style of the modal as per Bootstrap specifications. The modal can be of different contextual classes - primary, secondary, success, danger, warning, info, light & dark. The default is <b>info</b>.  
        /// </summary>  
        public string Style { get; set; }

        [Parameter]
        /// <summary>  
        /// This allows defining a custom style for the modal. It is an override on the <b>Style</b> property.  
        /// </summary>  
        public string CustomStyle { get; set; }

        [Parameter]
        /// <summary>  
        /// Defines the size of the modal as per Bootstrap specifications. The modal can be of different sizes - small, medium, large or xlarge. The size will be defaulted to <b>large (lg)</b> If not defined explicitly.  
        /// </summary>  
        public string Size { get; set; }

        protected bool ComponentDisableBackgroundCancel { get; set; }

        protected bool ComponentHideHeader { get; set; }

        protected bool ComponentHideCloseButton { get; set; }

        protected string ComponentPosition { get; set; }

        /// <summary>  
        /// The Id of the label which can be used to set the aria-labelledby attribute.  
        /// </summary>  
        public string Label { get => Id + "Label"; }

        protected string ComponentStyle { get; set; }

        protected string ComponentCustomStyle { get; set; }

        protected string ComponentSize { get; set; }

        /// <summary>  
        /// Determines whether the modal is visible or not.  
        /// </summary>  
        protected bool IsVisible { get; set; }


        protected string Title { get; set; }

        /// <summary>
        /// This calls StateHasChanged directly, so a caller outside the renderer's context must go
        /// through InvokeAsync.
        /// </summary>
        public void SetTitle(string title)
        {
            Title = title;
            StateHasChanged();
        }

        /// <summary>  
        /// Contains the markup content of the modal, either explicitly set through the <i>ChildContent</i>  
        /// or if the modal was called using the <i>Show</i> method of the ModalService.  
        /// </summary>  
        protected RenderFragment Content { get; set; }

        /// <summary>  
        /// Parameters contains the object that has been redirected from the component which has called this modal through the ModalService.  
        /// </summary>  
        protected ModalParameters Parameters { get; set; }

        /// <summary>
        /// The casts require IModalService to be registered as the concrete ModalService. Any other
        /// implementation throws InvalidCastException here and again in Dispose.
        /// </summary>
        protected override void OnInitialized()
        {
            ((ModalService)ModalService).OnShow += ShowModal;
            ((ModalService)ModalService).CloseModal += CloseModal;
        }

        /// <summary>
        /// The service raises this, possibly outside the renderer's context, so the re-render goes
        /// through InvokeAsync. Options are applied before IsVisible flips, so the first visible
        /// render already has its size and style.
        /// </summary>
        protected async void ShowModal(string title, RenderFragment content, ModalParameters parameters, ModalOptions options)
        {
            Title = title;
            Content = content;
            Parameters = parameters;
            SetModalOptions(options);
            IsVisible = true;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Clears title, content and style so the next show starts blank. Parameters and the other
        /// resolved options stay until the next ShowModal overwrites them.
        /// </summary>
        protected async void CloseModal()
        {
            IsVisible = false;
            Title = "";
            Content = null;
            ComponentStyle = "";
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Does nothing while background cancel is disabled. Otherwise the service's Cancel decides
        /// what follows.
        /// </summary>
        protected void HandleBackgroundClick()
        {
            if (ComponentDisableBackgroundCancel)
                return;
            ModalService.Cancel();
        }

        /// <summary>
        /// Each setting resolves in this order: the call's options, then the component parameter,
        /// then the constant default. Blank or whitespace strings count as unset. For example,
        /// Style "bg-danger" with no option style gives "bg-danger", and both blank gives
        /// "bg-info". options must not be null.
        /// </summary>
        protected void SetModalOptions(ModalOptions options)
        {
            ComponentHideHeader = HideHeader;
            if (options.HideHeader.HasValue)
                ComponentHideHeader = options.HideHeader.Value;
            ComponentHideCloseButton = HideCloseButton;
            if (options.HideCloseButton.HasValue)
                ComponentHideCloseButton = options.HideCloseButton.Value;
            ComponentDisableBackgroundCancel = DisableBackgroundCancel;
            if (options.DisableBackgroundCancel.HasValue)
                ComponentDisableBackgroundCancel = options.DisableBackgroundCancel.Value;
            ComponentPosition = string.IsNullOrWhiteSpace(options.Position) ? Position : options.Position;
            if (string.IsNullOrWhiteSpace(ComponentPosition))
                ComponentPosition = _defaultPosition;
            ComponentStyle = string.IsNullOrWhiteSpace(options.Style) ? Style : options.Style;
            if (string.IsNullOrWhiteSpace(ComponentStyle))
                ComponentStyle = _defaultStyle;
            ComponentSize = string.IsNullOrWhiteSpace(options.Size) ? Size : options.Size;
            if (string.IsNullOrWhiteSpace(ComponentSize))
                ComponentSize = _defaultSize;
            ComponentCustomStyle = string.IsNullOrWhiteSpace(options.CustomStyle) ? CustomStyle : options.CustomStyle;
            if (string.IsNullOrWhiteSpace(ComponentCustomStyle))
                ComponentCustomStyle = _defaultCustomColor;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribing matters because the service holds delegates to this instance. Without it,
        /// a disposed modal would keep receiving show and close events.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ((ModalService)ModalService).OnShow -= ShowModal;
                ((ModalService)ModalService).CloseModal -= CloseModal;
            }
        }

        /// <summary>
        /// Returning early renders nothing, so the modal and its backdrop leave the DOM while
        /// hidden. Sequence numbers are fixed literals so the diff can match elements between
        /// renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!IsVisible)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "display:block");
            builder.AddAttribute(2, "class", "modal");
            builder.AddAttribute(3, "id", Id);
            builder.AddAttribute(4, "data-keyboard", "false");
            builder.AddAttribute(5, "tabindex", "0");
            builder.AddAttribute(6, "role", "dialog");
            // Label is Id plus "Label". With the default Id, this attribute and the title's id are
            // both "staticBackdropLabel".
            builder.AddAttribute(7, "aria-labelledby", Label);
            // A click on the background around the dialog cancels; clicks inside stop at the dialog.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create(this, HandleBackgroundClick));

            builder.OpenElement(8, "div");
            builder.AddEventStopPropagationAttribute(37, "onclick", true);
            builder.AddAttribute(9, "class", "modal-dialog modal-dialog-scrollable " + ComponentPosition + " " + ComponentSize);

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-content");
            builder.AddAttribute(12, "style", "border:none");

            if (!ComponentHideHeader)
            {
            builder.OpenElement(13, "div");
            // The custom style replaces the Style class, whose bg-* colour would win over it.
            builder.AddAttribute(14, "class", string.IsNullOrEmpty(ComponentCustomStyle) ? "modal-header " + ComponentStyle : "modal-header");
            builder.AddAttribute(19, "style", ComponentCustomStyle);
            builder.OpenElement(15, "h5");
            builder.AddAttribute(16, "class", "modal-title text-white");
            builder.AddAttribute(17, "id", Label);
            builder.AddContent(18, Title);
            builder.CloseElement();
            if (!ComponentHideCloseButton)
            {
            builder.OpenComponent<Button>(20);
            builder.AddAttribute(21, "Type", Button.Button_Type.Button);
            // The close button cancels whatever DisableBackgroundCancel says.
            builder.AddAttribute(22, "EventCallback", EventCallback.Factory.Create(this, ModalService.Cancel));
            builder.AddAttribute(23, "CustomClass", "close text-white");
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(closeBuilder =>
                closeBuilder.AddMarkupContent(25, "<span aria-hidden=\"true\">&times;</span>")));
            builder.CloseComponent();
            }
            builder.CloseElement();
            }

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "modal-body");
            // Content receives this modal and the shown parameters as cascading values, so it can,
            // for example, call SetTitle from inside.
            builder.OpenComponent<CascadingValue<AmiModal>>(29);
            builder.AddAttribute(30, "Value", this);
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(modalBuilder =>
            {
                modalBuilder.OpenComponent<CascadingValue<ModalParameters>>(32);
                modalBuilder.AddAttribute(33, "Value", Parameters);
                modalBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(contentBuilder =>
                    contentBuilder.AddContent(35, Content)));
                modalBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The backdrop is emitted as a sibling after the modal div, not inside it.
            builder.AddMarkupContent(36, "<div class=\"modal-backdrop show\"></div>");
        }
    }
}
