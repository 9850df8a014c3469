namespace velmeTia.Modal
{
    /// <summary>
    /// Named values passed to a modal. Names are case-sensitive, since the dictionary uses the
    /// default string comparer.
    /// </summary>
    public class ModalParameters
    {
        private Dictionary<string, object?> _parameters;

        /// <summary>
        /// Creates a new Modal parameter collection
        /// </summary>
        public ModalParameters()
        {
            _parameters = new Dictionary<string, object?>();
        }

        /// <summary>
        /// Adds a new parameter to the collection
        /// </summary>
        /// <param name="parameterName">Name of the parameter</param>
        /// <param name="value">Value of the parameter</param>
        public void Add(string parameterName, object? value)
        {
            // Assigning through the indexer overwrites an existing name instead of throwing. A
            // null name throws ArgumentNullException.
            _parameters[parameterName] = value;
        }

        /// <summary>
        /// Returns the value of the parameter with the given name.
        /// Throws an exception if the parameter can't be found
        /// </summary>
        /// <typeparam name="T">Type of the parameter to return</typeparam>
        /// <param name="parameterName">Name of the parameter</param>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">If the parameter was not added to this collection</exception>
        /// <returns></returns>
        public T? Get<T>(string parameterName)
        {
            if (!_parameters.ContainsKey(parameterName))
                throw new KeyNotFoundException(parameterName + " does not exist in modal parameters");

            // The cast does not convert: a stored int read as long throws InvalidCastException. A
            // stored null read as a non-nullable value type also throws.
            return (T?)_parameters[parameterName];
        }

        /// <summary>
        /// Returns the value of the parameter with the given name.
        /// Returns the default value if the parameter cant be found
        /// </summary>
        /// <typeparam name="T">Type of the parameter to return</typeparam>
        /// <param name="parameterName">Name of the parameter</param>
        /// <returns>The value of the parameter if it can be found. Returns defualt value otherwise</returns>
        public T? TryGet<T>(string parameterName)
        {
            // Only a missing name returns default. A present value of the wrong type still throws
            // on the cast.
            if (_parameters.ContainsKey(parameterName))
                return (T?)_parameters[parameterName];
            else
                return default(T);
        }
    }
}
