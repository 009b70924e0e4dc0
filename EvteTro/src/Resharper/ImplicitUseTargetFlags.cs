using System;

namespace EvteTro.Resharper
{
    /// <summary>
    /// Specify what is considered used implicitly when marked with <see cref="ImplicitUseKindFlags.Access"/> or <see cref="ImplicitUseKindFlags.Assign"/>.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        
        /// <summary>Entity marked with attribute is considered used.</summary>
        Itself = 1,
        
        /// <summary>Members of entity marked with attribute are considered used.</summary>
        Members = 2,
        
        WithMembers = Itself | Members,
        
        /// <summary>
        /// Inherited entities are considered used.
        /// </summary>
        WithInheritors = 4
    }
}
