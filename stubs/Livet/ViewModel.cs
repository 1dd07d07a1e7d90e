// Small stand-in for the Livet MVVM library with only the members that this program calls.
using Livet.Messaging;

namespace Livet
{
    /// <summary>
    /// View model base: property change notification plus a messenger that sends messages to its view.
    /// </summary>
    public abstract class ViewModel : NotificationObject
    {
        private readonly InteractionMessenger _messenger = new InteractionMessenger();

        public InteractionMessenger Messenger
        {
            get { return _messenger; }
        }
    }
}
