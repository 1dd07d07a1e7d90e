// Small stand-in for the System.Windows.Interactivity library with only the members that this program calls.
using System;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action that a trigger runs when its event fires, on an element of type T.
    /// </summary>
    public abstract class TriggerAction<T> : DependencyObject where T : DependencyObject
    {
        /// <summary>
        /// Runs the action; parameter is the EventArgs of the event that fired.
        /// </summary>
        protected abstract void Invoke(object parameter);
    }
}
