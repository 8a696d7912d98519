/*
 * Collects one writer per matching machine component and drives them together: Write forwards a
 * frame's write to all of them, Dispose releases all and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VehicleDynamics.ComponentBasedModel;

namespace TellaDor.Services.Bus
{
    // The bus writers of one machine, one for each of its components that a ComponentWriter is written for.
    public class BusWriters : IDisposable
    {
        /// <summary>
        /// Computed once per type: every concrete class deriving directly from
        /// ComponentWriter&lt;,&gt; in this assembly contributes its base's static non-public
        /// Create.
        /// </summary>
        private static readonly MethodInfo[] Factories = typeof(BusWriters).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(ComponentWriter<,>))
            .Select(t => t.BaseType.GetMethod("Create", BindingFlags.Static | BindingFlags.NonPublic)).ToArray();

        private readonly List<IBusWriter> _writers = new List<IBusWriter>();

        public BusWriters(IDataBusService bus, IContainer container)
        {
            // With no bus no writers are made, so Write and Dispose do nothing.
            if (bus == null)
            {
                return;
            }

            foreach (MethodInfo factory in Factories)
            {
                _writers.AddRange((IEnumerable<IBusWriter>)factory.Invoke(null, new object[] { bus, container }));
            }
        }

        public void Write()
        {
            foreach (IBusWriter writer in _writers)
            {
                writer.Write();
            }
        }

        public void Dispose()
        {
            foreach (IBusWriter writer in _writers)
            {
                writer.Dispose();
            }

            // Clearing means a second Dispose disposes nothing again.
            _writers.Clear();
        }
    }
}
