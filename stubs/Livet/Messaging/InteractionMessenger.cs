// Small stand-in for the Livet MVVM library with only the members that this program calls.
using System;
using System.Windows;
using System.Windows.Threading;

namespace Livet.Messaging
{
    public class InteractionMessageRaisedEventArgs : EventArgs
    {
        public InteractionMessageRaisedEventArgs(InteractionMessage message)
        {
            Message = message;
        }

        public InteractionMessage Message { get; private set; }
    }

    /// <summary>
    /// Carries messages from a view model to the view, which listens to Raised.
    /// </summary>
    public class InteractionMessenger
    {
        public event EventHandler<InteractionMessageRaisedEventArgs> Raised;

        /// <summary>
        /// Queues the message on the UI thread and returns at once; Raised fires from there.
        /// </summary>
        public void RaiseAsync(InteractionMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            var dispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
            dispatcher.BeginInvoke(new Action(() => Raised?.Invoke(this, new InteractionMessageRaisedEventArgs(message))));
        }
    }
}
