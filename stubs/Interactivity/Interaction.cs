// Small stand-in for the System.Windows.Interactivity library with only the members that this program calls.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The Interaction.Triggers attached property: each trigger added to an element's list is
    /// hooked to that element's event.
    /// </summary>
    public static class Interaction
    {
        // Registered under another name so that XAML fills the list from GetTriggers.
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached("ShadowTriggers", typeof(FreezableCollection<EventTrigger>), typeof(Interaction), new PropertyMetadata(null));

        public static FreezableCollection<EventTrigger> GetTriggers(DependencyObject obj)
        {
            var triggers = (FreezableCollection<EventTrigger>)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new FreezableCollection<EventTrigger>();
                ((INotifyCollectionChanged)triggers).CollectionChanged += (sender, e) =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        foreach (EventTrigger trigger in e.NewItems)
                        {
                            trigger.Attach(obj);
                        }
                    }
                };
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }
}
