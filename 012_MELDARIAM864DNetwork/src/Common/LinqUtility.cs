/*
 * Returns the member name from a lambda such as () => obj.Prop, giving "Prop"; a body that is not
 * a member access, such as a constant or method call, gives an empty string.
 */
using System;
using System.Linq.Expressions;

namespace MELDARIA.M864D.Network.Common
{
    public static class LinqUtility
    {
        public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
        {
            MemberExpression expressionBody = memberExpression.Body as MemberExpression;
            if (expressionBody == null)
            {
                return string.Empty;
            }
            string condition = (expressionBody.Member == null) ? string.Empty : expressionBody.Member.Name;

            return condition;
        }
    }
}
