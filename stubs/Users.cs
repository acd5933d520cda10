// A stand-in for the Galralin framework, not the framework's code: the current user.
using System.Security.Claims;
using System.Threading;
using Ixtetor.Galralin.DependencyInjection;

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

    /// <summary>
    /// Reads the current principal, which flows with async calls; brought by the security module.
    /// </summary>
    public class CurrentUser : ICurrentUser, ITransientDependency
    {
        private static ClaimsPrincipal Principal => Thread.CurrentPrincipal as ClaimsPrincipal;

        public bool IsAuthenticated => Principal?.Identity?.IsAuthenticated == true;

        public Claim FindClaim(string claimType)
        {
            return Principal?.FindFirst(claimType);
        }
    }
}
