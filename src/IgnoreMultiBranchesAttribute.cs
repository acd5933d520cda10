/*
 * Marker attribute with no members that may be applied to any kind of code element.
 */
using System;

namespace Ixtetor.Galralin.MultiBranches
{
    [AttributeUsage(AttributeTargets.All)]
    public class IgnoreMultiBranchesAttribute : Attribute
    {
    }
}
