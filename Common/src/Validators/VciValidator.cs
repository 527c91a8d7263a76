/*
 * Checks that a device identification holds only ASCII letters and the digits 1 to 9. Null passes,
 * and any other character fails with a resource-based message for the member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace com.bravarex.piwis.Common.Validators
{
    public class VciValidator
    {
        #region Public Methods and Operators

        public static ValidationResult Identification(Object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            String idet = obj.ToString();
            // The pattern looks for any single forbidden character. So "AB12" passes, "AB10" and
            // "AB-1" fail, and an empty string passes because it has no character to match.
            var hasWrongFormat = Regex.IsMatch(idet, "[^A-Za-z1-9]");

            if (hasWrongFormat)
            {

                return new ValidationResult(
                        Helper.FindResource("VciIdentificationWrongFormatError"),
                        new List<String>
                            {
                                context.MemberName
                            });
            }

            return ValidationResult.Success;
        }
        #endregion
    }
}
