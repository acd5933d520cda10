/*
 * Flag values where Both is 3, the union of Branch (1) and Host (2).
 */
using System;

namespace Ixtetor.Galralin.MultiBranches
{
    [Flags]
    public enum MultiBranchesSides : byte
    {
        Branch = 1,
        Host = 2,
        Both = Branch | Host
    }
}
