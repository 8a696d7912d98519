using System.Collections.Generic;
using System.Linq;
using VehicleDynamics.ComponentBasedModel;

namespace TellaDor.Services.Bus
{
    // The base of a bus writer for one kind of machine component: the framework makes one TWriter per component.
    public abstract class ComponentWriter<TComponent, TWriter>
        where TComponent : class
        where TWriter : ComponentWriter<TComponent, TWriter>, IBusWriter, new()
    {
        protected IDataBusService bus;

        protected TComponent component;

        protected virtual void Inject(IDataBusService bus, TComponent component)
        {
            this.bus = bus;
            this.component = component;
        }

        // The machine's components and their parts (a vehicle component answers for what it holds).
        internal static IEnumerable<IBusWriter> Create(IDataBusService bus, IContainer container)
        {
            IEnumerable<TComponent> parts = container.GetVehicleComponents<IVehicleComponent>().OfType<IContainer>()
                .Where(c => c != container).SelectMany(c => c.GetVehicleComponents<TComponent>());
            foreach (TComponent part in container.GetVehicleComponents<TComponent>().Concat(parts).Distinct())
            {
                TWriter writer = new TWriter();
                writer.Inject(bus, part);
                yield return writer;
            }
        }
    }
}
