using Microsoft.AspNetCore.Components;

namespace velmeTia.Modal.Services
{
    public interface IModalService
    {
        /// <summary>Raised with the ModalResult when the modal is closed or cancelled.</summary>
        event Action<ModalResult>? OnClose;

        /// <summary>Opens the AmiModal with the component of that type, which gets the parameters.</summary>
        void Show(string title, Type componentType, ModalParameters parameters, ModalOptions options);

        void Cancel();

        void Close(ModalResult modalResult);
    }

    public class ModalService : IModalService
    {
        public event Action<ModalResult>? OnClose;

        /// <summary>AmiModal listens to these two: the first shows it, the second hides it.</summary>
        public event Action<string, RenderFragment, ModalParameters, ModalOptions>? OnShow;
        public event Action? CloseModal;

        public void Show(string title, Type componentType, ModalParameters parameters, ModalOptions options)
        {
            RenderFragment content = builder =>
            {
                builder.OpenComponent(0, componentType);
                builder.CloseComponent();
            };
            OnShow?.Invoke(title, content, parameters, options);
        }

        public void Cancel() => Close(ModalResult.Cancel());

        public void Close(ModalResult modalResult)
        {
            CloseModal?.Invoke();
            OnClose?.Invoke(modalResult);
        }
    }
}
