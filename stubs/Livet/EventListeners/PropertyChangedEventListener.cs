// Small stand-in for the Livet MVVM library with only the members that this program calls.
// Nothing calls this type: it gives the namespace Livet.EventListeners that part 012 imports.
namespace Livet.EventListeners
{
    public sealed class PropertyChangedEventListener
    {
    }
}
