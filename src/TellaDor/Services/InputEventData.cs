/*
 * Payload passed to button-press callbacks; it declares no fields.
 */
namespace TellaDor.Services
{
    public class InputEventData
    {
    }
}
