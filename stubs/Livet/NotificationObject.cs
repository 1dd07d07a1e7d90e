// Small stand-in for the Livet MVVM library with only the members that this program calls.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Livet
{
    /// <summary>
    /// Raises PropertyChanged for a property named by a lambda, e.g. RaisePropertyChanged(() => Name).
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var member = propertyExpression.Body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property.", nameof(propertyExpression));
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(member.Member.Name));
        }
    }
}
