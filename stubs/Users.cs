// A stand-in for the Galralin framework, not the framework's code: the current user.
using System.Security.Claims;

namespace Ixtetor.Galralin.Users
{
    /// <summary>
    /// The user of the current execution flow.
    /// </summary>
    public interface ICurrentUser
    {
        bool IsAuthenticated { get; }

        Claim FindClaim(string claimType);
    }
}
