using System;

namespace velmeTia.Modal.Services
{
    public class ModalResult
    {
        public object? Data { get; }

        /// <summary>
        /// Taken from the generic argument, not the value's runtime type: Ok&lt;object&gt;("x")
        /// gives typeof(object).
        /// </summary>
        public Type DataType { get; }

        public bool Cancelled { get; }

        public Type? ModalType { get; set; }

        /// <summary>
        /// Protected, so results are created only through Ok, Cancel or derived classes.
        /// </summary>
        protected ModalResult(object? data, Type resultType, bool cancelled, Type? modalType)
        {
            Data = data;
            DataType = resultType;
            Cancelled = cancelled;
            ModalType = modalType;
        }

        /// <summary>
        /// Creates a result for when the model has completed it's task
        /// </summary>
        /// <typeparam name="T">Type of the data.</typeparam>
        /// <param name="result">Data</param>
        public static ModalResult Ok<T>(T result)
        {
            // Passes null for modalType. ModalType can still be set afterwards through its public
            // setter.
            return Ok(result, null);
        }

        /// <summary>
        /// Creates a result for when the model has completed it's task
        /// </summary>
        /// <typeparam name="T">Type of the data.</typeparam>
        /// <param name="result">Data</param>
        /// <param name="modalType">Type of the modal that created this result</param>
        public static ModalResult Ok<T>(T result, Type? modalType)
        {
            return new ModalResult(result, typeof(T), false, modalType);
        }

        /// <summary>
        /// Creates a modal result for when the user cancelled the modal
        /// </summary>
        public static ModalResult Cancel() => Cancel(null);

        /// <summary>
        /// Creates a modal result for when the user cancelled the modal
        /// </summary>
        /// <param name="modalType">Type of the modal that created this result</param>
        public static ModalResult Cancel(Type? modalType)
        {
            // A cancel result always has null Data and DataType typeof(object).
            return new ModalResult(null, typeof(object), true, modalType);
        }

    }

}
