// Small stand-in for the System.Windows.Interactivity library with only the members that this program calls.
using System;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Runs its Actions each time the named event of the element it is attached to fires.
    /// </summary>
    [ContentProperty("Actions")]
    public class EventTrigger : Freezable
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly("Actions", typeof(FreezableCollection<TriggerAction>), typeof(EventTrigger), new PropertyMetadata(null));
        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        public EventTrigger()
        {
            // Held as a property value so that the actions inherit this trigger's context.
            SetValue(ActionsPropertyKey, new FreezableCollection<TriggerAction>());
        }

        private DependencyObject _source;

        public string EventName { get; set; }

        public FreezableCollection<TriggerAction> Actions
        {
            get { return (FreezableCollection<TriggerAction>)GetValue(ActionsProperty); }
        }

        internal void Attach(DependencyObject source)
        {
            EventInfo eventInfo = source.GetType().GetEvent(EventName);
            if (eventInfo == null)
            {
                throw new ArgumentException(string.Format("{0} has no event named {1}.", source.GetType().Name, EventName));
            }
            _source = source;
            MethodInfo handler = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);
            eventInfo.AddEventHandler(source, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (TriggerAction action in Actions)
            {
                action.Attach(_source);
                action.CallInvoke(e);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventTrigger();
        }
    }
}
