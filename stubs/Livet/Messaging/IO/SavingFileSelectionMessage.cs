// Small stand-in for the Livet MVVM library with only the members that this program calls.
// Nothing calls this type yet: it gives the namespace Livet.Messaging.IO that part 012 imports.
namespace Livet.Messaging.IO
{
    /// <summary>
    /// Asks the view for a file name to save to; the view puts the chosen path (or null) in Response.
    /// </summary>
    public class SavingFileSelectionMessage : InteractionMessage
    {
        public SavingFileSelectionMessage(string messageKey)
            : base(messageKey)
        {
        }

        public string Filter { get; set; }

        public string Response { get; set; }
    }
}
