using System;

namespace TellaDor.Services.Bus
{
    // Writes a machine component's values to the data bus each frame; disposed when the machine goes.
    public interface IBusWriter : IDisposable
    {
        void Write();
    }
}
