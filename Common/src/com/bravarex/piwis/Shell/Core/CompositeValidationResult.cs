/*
 * Validation result that holds child results under one summary message, so nested object
 * validation can report each inner failure; ValidateObjectAttribute fills it through AddResult.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace com.bravarex.piwis.Shell.Core
{
    public class CompositeValidationResult : ValidationResult
    {
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        public IEnumerable<ValidationResult> Results => _results;

        public CompositeValidationResult(string errorMessage) : base(errorMessage) { }

        public CompositeValidationResult(string errorMessage, IEnumerable<string> memberNames) : base(errorMessage, memberNames) { }

        protected CompositeValidationResult(ValidationResult validationResult) : base(validationResult) { }

        /// <summary>
        /// Null results are accepted as they are. Results exposes the live list, so later additions
        /// appear in it.
        /// </summary>
        public void AddResult(ValidationResult validationResult)
        {
            _results.Add(validationResult);
        }
    }
}
