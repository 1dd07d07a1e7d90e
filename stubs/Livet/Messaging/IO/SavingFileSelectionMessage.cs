// Small stand-in for the Livet MVVM library with only the members that this program calls.
// Nothing calls this type: it gives the namespace Livet.Messaging.IO that part 012 imports.
namespace Livet.Messaging.IO
{
    public class SavingFileSelectionMessage
    {
    }
}
