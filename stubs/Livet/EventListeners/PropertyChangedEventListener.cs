// Small stand-in for the Livet MVVM library with only the members that this program calls.
// Nothing calls this type yet: it gives the namespace Livet.EventListeners that part 012 imports.
using System;
using System.ComponentModel;

namespace Livet.EventListeners
{
    /// <summary>
    /// Calls the handler on each PropertyChanged of the source until disposed.
    /// </summary>
    public sealed class PropertyChangedEventListener : IDisposable
    {
        private INotifyPropertyChanged _source;
        private readonly PropertyChangedEventHandler _handler;

        public PropertyChangedEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }
            _source = source;
            _handler = handler;
            _source.PropertyChanged += _handler;
        }

        public void Dispose()
        {
            if (_source != null)
            {
                _source.PropertyChanged -= _handler;
                _source = null;
            }
        }
    }
}
