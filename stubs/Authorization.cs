// A stand-in for the Galralin framework, not the framework's code: its authorization exception.
using System;

namespace Ixtetor.Galralin.Authorization
{
    /// <summary>
    /// Thrown when an authorization check fails; carries an error code and data.
    /// </summary>
    public class GalralinAuthorizationException : GalralinException
    {
        public string Code { get; }

        public GalralinAuthorizationException(string message, string code, Exception innerException)
            : base(message, innerException)
        {
            Code = code;
        }

        public GalralinAuthorizationException WithData(string name, object value)
        {
            Data[name] = value;
            return this;
        }
    }
}
