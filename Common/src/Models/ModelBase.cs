/*
 * Serves as the base for models, joining Notifiable's change notices with INotifyDataErrorInfo.
 * Every NotifyPropertyChanged call queues a validation of all properties on a thread-pool task.
 * The results replace the per-property message lists held in a concurrent dictionary.
 * ErrorsChanged is raised from that task for each property whose errors are dropped or rewritten,
 * so handlers run off the setter's thread. A lock keeps two validation passes from updating the
 * dictionary at the same time.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using com.bravarex.piwis.Common.Core;

namespace com.bravarex.piwis.Common.Models
{
    public abstract class ModelBase : Notifiable, INotifyDataErrorInfo
    {
        /// <summary>
        /// Maps a member name to its messages. A key stays present only while the latest pass
        /// reports errors for that member.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<string>> _errors;
        private readonly object _lock = new object();


        protected ModelBase()
        {
            _errors = new ConcurrentDictionary<string, List<string>>();
        }


        protected override void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.NotifyPropertyChanged(propertyName);
            // The task is not awaited, so the setter returns before validation ends, and an
            // exception thrown inside it stays in the task.
            ValidateAsync();
        }


        #region INotifyDataErrorInfo

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;


        public void OnErrorsChanged(string propertyName)
        {
            var handler = ErrorsChanged;

            if (handler != null)
            {
                handler(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }


        public IEnumerable GetErrors(string propertyName)
        {
            List<string> errorsForName;


            // A null or empty name returns every message across all properties. For an unknown
            // name, TryGetValue leaves the list null, so the caller gets null rather than an empty
            // sequence.
            if (string.IsNullOrEmpty(propertyName))
            {
                errorsForName = _errors.SelectMany(list => list.Value).ToList();
            }
            else
            {
                _errors.TryGetValue(propertyName, out errorsForName);
            }

            return errorsForName;
        }


        public bool HasErrors
        {
            get
            {
                var haserror = _errors.Any(kv => kv.Value != null && kv.Value.Count > 0);
                return haserror;
            }
        }


        #endregion


        private Task ValidateAsync()
        {
            return Task.Run(() => { lock (_lock) Validate(); });
        }


        private void Validate()
        {
            var validationContext = new ValidationContext(this, null, null);
            var validationResults = new List<ValidationResult>();
            // Passing true checks every ValidationAttribute on the properties, not only Required
            // ones, and collects all failures instead of stopping at the first.
            Validator.TryValidateObject(this, validationContext, validationResults, true);

            // Clear all previously found errors that are no longer present
            //
            foreach (var kv in _errors.Where(kv => validationResults.All(r => r.MemberNames.All(m => m != kv.Key))))
            {
                // A key is removed when no result names it. For example, an IpAddress entry is
                // dropped once the address passes; keys that still fail are rewritten below.
                List<string> outLi;
                _errors.TryRemove(kv.Key, out outLi);
                OnErrorsChanged(kv.Key);
            }


            // Group validation results by property names, add to _errors dictionary
            // and notify of changes for each property
            //
            var q = from r in validationResults
                    from m in r.MemberNames
                    group r by m into g
                    select g;

            foreach (var prop in q)
            {
                // A result that names several members is grouped under each of them, so its
                // message appears in each of those lists.
                var messages = prop.Select(r => r.ErrorMessage).ToList();

                // Replaces the list by removing and re-adding it. ErrorsChanged fires even when
                // the messages match the previous pass.
                if (_errors.ContainsKey(prop.Key))
                {
                    List<string> outLi;
                    _errors.TryRemove(prop.Key, out outLi);
                }

                _errors.TryAdd(prop.Key, messages);
                OnErrorsChanged(prop.Key);
            }
        }
    }
}
