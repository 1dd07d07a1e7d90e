// Small stand-in for the Livet MVVM library with only the members that this program calls.
namespace Livet.Messaging.Windows
{
    public enum WindowAction
    {
        Close,
    }

    /// <summary>
    /// Asks the view to close its window (the only action this program sends).
    /// </summary>
    public class WindowActionMessage : InteractionMessage
    {
        public WindowActionMessage(WindowAction action, string messageKey)
            : base(messageKey)
        {
        }
    }
}
