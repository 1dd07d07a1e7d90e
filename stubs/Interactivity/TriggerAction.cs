// Small stand-in for the System.Windows.Interactivity library with only the members that this program calls.
using System;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action that an EventTrigger runs when its event fires. A Freezable, so that bindings on
    /// its properties see the DataContext of the element it is attached to.
    /// </summary>
    public abstract class TriggerAction : Freezable
    {
        internal DependencyObject Target { get; private set; }

        internal void Attach(DependencyObject target)
        {
            Target = target;
        }

        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        /// <summary>
        /// Runs the action; parameter is the EventArgs of the event that fired.
        /// </summary>
        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// A TriggerAction for elements of type T.
    /// </summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected T AssociatedObject
        {
            get { return Target as T; }
        }
    }
}
