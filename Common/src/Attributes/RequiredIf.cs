/*
 * A validation attribute that requires its member only when another property of the same object,
 * read by reflection, equals a given string ignoring case; otherwise the member passes. When the
 * rule applies, the four-argument constructor hands the check to a public static method found by
 * name on a given type, which receives the value and context and returns the result. The
 * two-argument constructor instead rejects null or empty values with a message looked up from
 * application resources under "ValidationRequired".
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Reflection;

namespace com.bravarex.piwis.Common.Attributes
{
    public class RequiredIf : ValidationAttribute
    {
        private readonly string _property;
        private readonly string _value;
        private readonly Type _validatorType;
        private readonly string _method;
        /// <summary>
        /// Stays false with the two-argument constructor, so _validatorType and _method are then
        /// null and never read.
        /// </summary>
        private readonly bool _callCustomValidator;

        public RequiredIf(string property, string value,
            Type validatorType, string method)
        {
            _property = property;
            _value = value;
            _validatorType = validatorType;
            _method = method;
            _callCustomValidator = true;
        }

        public RequiredIf(string property, string value)
        {
            _property = property;
            _value = value;
        }

        private ValidationResult IsValid2(object value, ValidationContext validationContext)
        {
            // Looked up by name on each call; the target must be public, static and accept
            // (object, ValidationContext), because the two-element array is passed as its
            // arguments and its return value is cast to ValidationResult.
            var methodInfo = this._validatorType.GetMethod(this._method, BindingFlags.Static | BindingFlags.Public);
            var parameters = new object[] { value, validationContext };
#pragma warning disable S1905 // Redundant casts should not be used
#pragma warning disable S2583 // Conditionally executed blocks should be reachable
            var result = (ValidationResult)methodInfo.Invoke(null, parameters);
#pragma warning restore S2583 // Conditionally executed blocks should be reachable
#pragma warning restore S1905 // Redundant casts should not be used
            return result;
        }

        override protected ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var instance = validationContext.ObjectInstance;
            var type = instance.GetType();
            // If the runtime type of the instance has no such property, the condition is treated
            // as not met and validation passes.
            var propertyvalue = type.GetProperty(_property);
            if (propertyvalue == null)
            {
                return ValidationResult.Success;
            }
            var proprtyValue = propertyvalue.GetValue(instance);
            // Compares the property's ToString, so a null property value matches only a null
            // _value. For example, _value "Yes" and a property holding "yes" switch the
            // requirement on.
            if (!string.Equals(_value, proprtyValue?.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return ValidationResult.Success;
            }
            if (_callCustomValidator)
            {
                return IsValid2(value, validationContext);
            }
#pragma warning disable S2583 // Conditionally executed blocks should be reachable
            // Calls the single-argument override below; the member name in the result lets bound
            // UI attach the error to that field.
            if (!IsValid(value))
            {
                return new ValidationResult(
                    Common.Helper.FindResource("ValidationRequired"),
                    new List<string> { validationContext.MemberName });
            }
#pragma warning restore S2583 // Conditionally executed blocks should be reachable

            return ValidationResult.Success;
        }

        /// <summary>
        /// Whitespace-only values count as present, since only null and empty strings are rejected.
        /// </summary>
        public override bool IsValid(object value)
        {
            return value != null && !string.IsNullOrEmpty(value.ToString());
        }
    }
}
