/*
 * Reflection helpers that turn code references into names and copy data between objects.
 * GetMethodName and GetMemberNameFromExpression read a name from a delegate or lambda without
 * running it, while CopyObjectData builds a fresh TOut and fills it from matching TIn properties.
 * The methods share no state.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;

namespace EasyMobile.Internal
{
    internal static class ReflectionUtil
    {
        public static string GetMethodName(Delegate method)
        {
            if (method != null)
            {
                return method.GetMethodInfo().Name;
            }
            return null;
        }

        /// <summary>
        /// Matching needs the same name and the same type, so a TIn int property does not fill a
        /// TOut long property of that name; unmatched TOut properties keep their constructor
        /// values.
        /// </summary>
        public static TOut CopyObjectData<TOut, TIn>(TIn inObj) where TOut : new()
        {
            TOut outObj = new TOut();

            PropertyInfo[] outDesProperties = typeof(TOut).GetProperties();
            PropertyInfo[] inSourceProperties = typeof(TIn).GetProperties();

            // Use properties instead of fields because the setters and getters are private
            foreach (PropertyInfo outProperty in outDesProperties)
            {
                foreach (PropertyInfo inProperty in inSourceProperties)
                {
                    if (outProperty.Name == inProperty.Name && outProperty.PropertyType == inProperty.PropertyType)
                    {
                        outProperty.SetValue(outObj, inProperty.GetValue(inObj, null), null);
                        continue;
                    }
                }
            }

            return outObj;
        }

        #region Extensions

        /// <summary>
        /// Gets a string name from an field/property expression.
        /// </summary>
        /// <typeparam name="T">The delegate return type.</typeparam>
        /// <param name="propertyExpression"></param>
        /// <returns> The string value of the member name.</returns>
        public static string GetMemberNameFromExpression<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException("propertyExpression is null.");
            }

            // Only a bare member access passes: () => player.Score yields "Score", but () =>
            // player.Score + 1 is a BinaryExpression and throws.
            MemberExpression memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("propertyExpression is not a MemberExpression.");
            }

            return memberExpression.Member.Name;
        }

        #endregion
    }
}
