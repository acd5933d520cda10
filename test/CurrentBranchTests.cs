/*
 * Checks ICurrentBranch. Change sets the id and name until its returned handle is disposed, and
 * nested scopes restore the outer branch. Concurrent async flows each see only their own branch.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Ixtetor.Galralin.MultiBranches.Tests
{
    public class CurrentBranchTests
    {
        private static ICurrentBranch NewCurrentBranch()
        {
            return TestHost.Load().GetRequiredService<ICurrentBranch>();
        }

        [Fact]
        public void Change_sets_the_branch_until_disposed_and_restores_the_previous_one()
        {
            var currentBranch = NewCurrentBranch();
            var outerId = Guid.NewGuid();
            var innerId = Guid.NewGuid();

            // Before any Change there is no branch: the side is Host, and GetId throws instead of
            // returning null.
            Assert.False(currentBranch.IsAvailable);
            Assert.Equal(MultiBranchesSides.Host, currentBranch.GetMultiBranchesSide());
            Assert.Throws<GalralinException>(() => currentBranch.GetId());

            using (currentBranch.Change(outerId, "Outer"))
            {
                using (currentBranch.Change(innerId, "Inner"))
                {
                    Assert.Equal(innerId, currentBranch.GetId());
                    Assert.Equal("Inner", currentBranch.Name);
                }

                // Disposing the inner scope restored the outer id and name rather than clearing
                // them.
                Assert.True(currentBranch.IsAvailable);
                Assert.Equal(outerId, currentBranch.Id);
                Assert.Equal("Outer", currentBranch.Name);
                Assert.Equal(MultiBranchesSides.Branch, currentBranch.GetMultiBranchesSide());
            }

            // After the outer scope ends, both values are null again.
            Assert.Null(currentBranch.Id);
            Assert.Null(currentBranch.Name);
        }

        [Fact]
        public async Task Each_async_flow_keeps_its_own_branch()
        {
            var currentBranch = NewCurrentBranch();
            // RunContinuationsAsynchronously keeps SetResult from running the other flow's
            // continuation inline on the signalling thread.
            var firstChanged = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var secondChanged = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            async Task<Guid?> RunFlow(Guid id, TaskCompletionSource<bool> mine, TaskCompletionSource<bool> other)
            {
                using (currentBranch.Change(id))
                {
                    mine.SetResult(true);
                    // Each flow waits until the other has changed its branch, so both changes are
                    // in effect at once. The id read afterwards shows they did not overwrite each
                    // other.
                    await other.Task.ConfigureAwait(false);
                    return currentBranch.Id;
                }
            }

            var firstId = Guid.NewGuid();
            var secondId = Guid.NewGuid();
            var first = Task.Run(() => RunFlow(firstId, firstChanged, secondChanged));
            var second = Task.Run(() => RunFlow(secondId, secondChanged, firstChanged));

            Assert.Equal(firstId, await first);
            Assert.Equal(secondId, await second);
            // The test's own flow never called Change, so it sees no branch.
            Assert.Null(currentBranch.Id);
        }
    }
}
