using System;

namespace EvteTro.Resharper
{
    /// <summary>
    /// Indicates implicit assignment or usage of types and members when key features of programming language are used.<br />
    /// Examples are Xunit test-method, types/members marked with XmlSerializer-related attributes.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        
        /// <summary>Only entity marked with attribute considered used.</summary>
        Access = 1,
        
        /// <summary>Indicates implicit assignment to a member.</summary>
        Assign = 2,
        
        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature. 
        /// That is, any unused constructor parameter will not be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        
        /// <summary>
        /// Indicates implicit instantiation of a type.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }
}
