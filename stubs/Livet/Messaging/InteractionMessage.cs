// Small stand-in for the Livet MVVM library with only the members that this program calls.
namespace Livet.Messaging
{
    /// <summary>
    /// A message from a view model to its view; the view picks the ones it handles by MessageKey.
    /// </summary>
    public class InteractionMessage
    {
        public InteractionMessage(string messageKey)
        {
            MessageKey = messageKey;
        }

        public string MessageKey { get; private set; }
    }

    /// <summary>
    /// Asks the view to show a view (window) for the given view model.
    /// </summary>
    public class TransitionMessage : InteractionMessage
    {
        public TransitionMessage(ViewModel transitionViewModel, string messageKey)
            : base(messageKey)
        {
            TransitionViewModel = transitionViewModel;
        }

        public ViewModel TransitionViewModel { get; private set; }
    }
}
