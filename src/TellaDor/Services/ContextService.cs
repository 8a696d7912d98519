/*
 * Stores variables by name; setting a name again replaces its value.
 */
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The variables of the running context (exercise), by name.
    /// </summary>
    public class ContextService : IContextService
    {
        private readonly Dictionary<string, object> _variables = new Dictionary<string, object>();

        public T GetVariableValue<T>(string name)
        {
            // An unknown name gives default; unboxing needs the exact type, so an int stored and
            // read as long throws InvalidCastException.
            return _variables.TryGetValue(name, out object value) ? (T)value : default(T);
        }

        public void SetVariableValue<T>(string name, T value)
        {
            _variables[name] = value;
        }
    }
}
