// Stand-in for Unity (UnityEngine.Debug): the console is standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// The context object is ignored here; Unity uses it to point the editor console at that
        /// object.
        /// </summary>
        public static void LogException(Exception exception, Object context) => Console.WriteLine("Exception: " + exception);
    }
}
