// Small stand-in for the Livet MVVM library with only the members that this program calls.
// Nothing calls this type yet: it gives the namespace Livet.Messaging.Windows that part 012 imports.
namespace Livet.Messaging.Windows
{
    public enum WindowAction
    {
        Close,
    }

    /// <summary>
    /// Asks the view to do the given action on its window.
    /// </summary>
    public class WindowActionMessage : InteractionMessage
    {
        public WindowActionMessage(WindowAction action, string messageKey)
            : base(messageKey)
        {
            Action = action;
        }

        public WindowAction Action { get; private set; }
    }
}
