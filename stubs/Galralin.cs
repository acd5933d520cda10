// A stand-in for the Galralin framework, not the framework's code: the core members that src/ calls.
using System;
using System.Linq;
using System.Security.Claims;
using Microsoft.Extensions.Logging;

namespace Ixtetor.Galralin
{
    /// <summary>
    /// Argument checks.
    /// </summary>
    public static class Check
    {
        public static T NotNull<T>(T value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }

            return value;
        }
    }

    /// <summary>
    /// Base exception of the framework.
    /// </summary>
    public class GalralinException : Exception
    {
        public GalralinException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// An exception that carries a business error code and details.
    /// </summary>
    public class BusinessException : GalralinException
    {
        public string Code { get; }

        public string Details { get; }

        public LogLevel LogLevel { get; }

        public BusinessException(string code, string message, string details, LogLevel logLevel)
            : base(message)
        {
            Code = code;
            Details = details;
            LogLevel = logLevel;
        }
    }

    /// <summary>
    /// Runs an action when disposed.
    /// </summary>
    public class DisposeAction : IDisposable
    {
        private readonly Action _action;

        public DisposeAction(Action action)
        {
            _action = Check.NotNull(action, nameof(action));
        }

        public void Dispose()
        {
            _action();
        }
    }

    /// <summary>
    /// String helpers.
    /// </summary>
    public static class GalralinStringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }

    /// <summary>
    /// Claim helpers for identities.
    /// </summary>
    public static class GalralinClaimsIdentityExtensions
    {
        public static ClaimsIdentity AddOrReplace(this ClaimsIdentity claimsIdentity, Claim claim)
        {
            Check.NotNull(claimsIdentity, nameof(claimsIdentity));

            foreach (var existing in claimsIdentity.FindAll(claim.Type).ToList())
            {
                claimsIdentity.RemoveClaim(existing);
            }

            claimsIdentity.AddClaim(claim);
            return claimsIdentity;
        }

        public static ClaimsIdentity AddIfNotContains(this ClaimsIdentity claimsIdentity, Claim claim)
        {
            Check.NotNull(claimsIdentity, nameof(claimsIdentity));

            if (!claimsIdentity.HasClaim(c => c.Type == claim.Type))
            {
                claimsIdentity.AddClaim(claim);
            }

            return claimsIdentity;
        }
    }
}
