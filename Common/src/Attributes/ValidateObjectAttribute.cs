/*
 * Validates a nested object by running DataAnnotations over every property of the value and
 * gathers any failures into a CompositeValidationResult, whose message names the member. A null
 * value passes, and any exception thrown during the check ends in a generic failure result.
 */
using System;
using System.ComponentModel.DataAnnotations;
using com.bravarex.piwis.Shell.Core;

namespace com.bravarex.piwis.Common.Attributes
{
    public class ValidateObjectAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }
            try
            {
                var memberResults = new System.Collections.Generic.List<ValidationResult>();
                var context = new ValidationContext(value, null, null);
                // Passing true checks all attributes on each property, not only Required ones.
                Validator.TryValidateObject(value, context, memberResults, true);
                if (memberResults.Count == 0)
                {
                    return ValidationResult.Success;
                }
                var result = new CompositeValidationResult($"Validation for {validationContext.DisplayName} failed!");
                memberResults.ForEach(result.AddResult);
                return result;
            }
#pragma warning disable S108 // Nested blocks of code should not be left empty
            catch (Exception)
            {
            }
#pragma warning restore S108 // Nested blocks of code should not be left empty
            // Reached only when validation threw, since the try block returns on every other path.
            return new ValidationResult("error");
        }
    }
}
