/*
 * Builds validation error text for objects implementing IValidationInfo by combining
 * DataAnnotations attribute checks with the object's own OnValidate callback. GetError checks the
 * whole object and joins every message, while GetPropertyError checks a single named property. The
 * two generic helpers take a property lambda instead of a string name and go through the target's
 * indexer, with IsValid reducing that result to a boolean. Every method treats a null target as
 * having nothing to report, except IsValid, which reports it as invalid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Linq.Expressions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Livet;
using Livet.Commands;
using Livet.Messaging;
using Livet.EventListeners;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;

namespace MELDARIA.M864D.Network.Common
{
    /// <summary>
    /// 入力値検証機能を提供する拡張メソッドクラスです。
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// エラーメッセージを取得します。
        /// </summary>
        /// <param name="target">検証対象です。</param>
        /// <returns>エラーメッセージです。</returns>
        public static string GetError(this IValidationInfo target)
        {
            // A null target yields an empty string, the same result as a target with no errors.
            if (target == null)
            {
                return string.Empty;
            }
            var errorStrings = new StringBuilder();
            // Get all the ValidationAttribute's from the class
            var results = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
            var context = new ValidationContext(target, null, null);
            // This call leaves validateAllProperties off, so on properties it only enforces
            // [Required]; other per-property rules reach the result through OnValidate in the loop
            // below.
            bool isValid = Validator.TryValidateObject(target, context, results);
            if (!isValid)
            {
                // Each attribute failure contributes its message on its own line.
                foreach (var validationResult in results.Select(r => r.ErrorMessage))
                {
                    errorStrings.AppendLine(validationResult);
                }
            }
            // Validate each public property declared in the target class.
            PropertyInfo[] properties = target.GetType().GetProperties(BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            // DeclaredOnly limits this to properties declared on the runtime type itself, so
            // properties inherited from a base class never get an OnValidate call; each declared
            // public instance property gets exactly one call.
            foreach (var property in properties.Where(item => item != null))
            {

                string errorString = target.OnValidate(property.Name);
                // Null, empty or whitespace-only results from OnValidate mean "no error" and are
                // dropped.
                if (!string.IsNullOrWhiteSpace(errorString))
                {
                    errorStrings.AppendLine(errorString);
                }
            }
            // Done
            var returnString = errorStrings.ToString();
            errorStrings.Clear();
            errorStrings = null;

            return returnString;
        }

        /// <summary>
        /// プロパティのエラーメッセージを取得します。
        /// </summary>
        /// <param name="target">検証対象です。</param>
        /// <param name="propertyName">プロパティ名です。</param>
        /// <returns>エラーメッセージです。</returns>
        public static string GetPropertyError(this IValidationInfo target, string propertyName)
        {
            // A null target or a blank property name short-circuits to an empty string before any
            // reflection runs.
            if (target == null || string.IsNullOrWhiteSpace(propertyName))
            {
                return string.Empty;
            }
            // Validate the property value using all the validator attributes on that property.
            List<System.ComponentModel.DataAnnotations.ValidationResult> results = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
            // Reads the property's current value by reflection so the attributes can be checked
            // against it.
            var value = target.GetType().GetProperty(propertyName).GetValue(target, null);
            // Setting MemberName makes TryValidateProperty apply the attributes declared on that
            // one property.
            var context = new ValidationContext(target, null, null) { MemberName = propertyName };
            bool validationSucceeded = Validator.TryValidateProperty(value, context, results);
            // Attribute failures take precedence, and only the first attribute message is
            // returned; OnValidate is consulted only when every attribute passes, and whatever it
            // returns (possibly null or empty) becomes the result.
            var errorString = validationSucceeded ? target.OnValidate(propertyName) : results.First().ErrorMessage;
            return errorString;
        }

        /// <summary>
        /// コンパイラへのエラーの原因となるプロパティ名の記述を回避する為に、ラムダ式からプロパティ名を取得し、
        /// プロパティのエラーメッセージを取得します。
        /// </summary>
        /// <typeparam name="T">プロパティの型です。</typeparam>
        /// <param name="target">検証対象です。</param>
        /// <param name="propertyExpression">プロパティであることをチェックした上で、検証対象のメンバ名称を取得するためのラムダ式です。</param>
        /// <returns>エラーメッセージです。</returns>
        public static string GetPropertyErrorMessage<T>(this IValidationInfo target, Expression<Func<T>> propertyExpression)
        {
            if (target == null)
            {
                return string.Empty;
            }
            // Turns the lambda into the member name, so callers refer to the property in code
            // rather than in a string literal.
            var properyName = LinqUtility.GetMemberName(propertyExpression);

            // The lookup goes through the target's string indexer, so the message comes from
            // whatever that indexer implements.
            var errorMessage = target[properyName];
            return errorMessage;
        }

        /// <summary>
        /// プロパティの検証結果が正しいか判定します。
        /// </summary>
        /// <typeparam name="T">プロパティの型です。</typeparam>
        /// <param name="target">検証対象です。</param>
        /// <param name="propertyExpression">プロパティであることをチェックした上で、検証対象のメンバ名称を取得するためのラムダ式です。</param>
        /// <returns>プロパティの検証結果が正しい場合はTrueを返します。</returns>
        public static bool IsValid<T>(this IValidationInfo target, Expression<Func<T>> propertyExpression)
        {
            if (target == null)
            {
                // Unlike the other helpers, which return an empty (error-free) result for a null
                // target, this one reports a null target as invalid.
                return false;
            }
            var errorMessage = target.GetPropertyErrorMessage(propertyExpression);
            // A null or empty message counts as valid; any other text, even whitespace, counts as
            // an error.
            bool result = string.IsNullOrEmpty(errorMessage);
            return result;
        }
    }


}
