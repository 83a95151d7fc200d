using System.Collections.Generic;
using System.Linq;

namespace BellaLin.Framework.Net5.Validation
{
    /// <summary>Validates an object of type <typeparamref name="TClass"/>; Validate collects the errors found.</summary>
    public abstract class ClassValidator<TClass, TWarnings, TResult> where TResult : ClassValidationResult<TWarnings>, new()
    {
        private readonly List<TResult> _errors = new();

        public IReadOnlyList<TResult> Errors => _errors;

        public bool HasErrors => _errors.Count > 0;

        public abstract void Validate();

        protected void AddError(string errorMessage, IEnumerable<string> memberNames, TWarnings validationWarnings)
            => _errors.Add(new TResult { ErrorMessage = errorMessage, MemberNames = memberNames.ToList(), ValidationWarnings = validationWarnings });
    }

    public class ClassValidationResult<TWarnings>
    {
        public string ErrorMessage { get; set; }

        public IReadOnlyList<string> MemberNames { get; set; }

        public TWarnings ValidationWarnings { get; set; }
    }
}
