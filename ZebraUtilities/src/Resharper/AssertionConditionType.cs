namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Specifies assertion type.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Indicates that the marked parameter should be evaluated to true
        /// </summary>
        IS_TRUE = 0,

        /// <summary>
        /// Indicates that the marked parameter should be evaluated to false
        /// </summary>
        IS_FALSE = 1,

        /// <summary>
        /// Indicates that the marked parameter should be evaluated to null value
        /// </summary>
        IS_NULL = 2,

        /// <summary>
        /// Indicates that the marked parameter should be evaluated to not null value
        /// </summary>
        IS_NOT_NULL = 3,
    }

    /// <summary>
    /// Describes what kind of access operation is being performed on the collection value.
    /// </summary>
    [System.Flags]
    public enum CollectionAccessType
    {
        None = 0x00,

        /// <summary>
        /// Indicates that this operation only reads data from the collection
        /// </summary>
        Read = 0x01,

        /// <summary>
        /// Indicates that this operation only updates existing data in the collection (sorting/setting existing value)
        /// </summary>
        ModifyExistingContent = 0x02,

        /// <summary>
        /// Indicates that this operation changes the content of the collection
        /// </summary>
        UpdatedContent = 0x06,
    }

    /// <summary>
    /// Specifies the details of an implicitly used symbol.
    /// </summary>
    [System.Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default value, denotes that a symbol is being used implicitly
        /// (e.g. attribute, serialization, etc.)
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Only entity marked with attribute considered used.
        /// </summary>
        Access = 1,

        /// <summary>
        /// Indicates implicit assignment to a member.
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Indicates implicit instantiation of a type.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }

    /// <summary>
    /// Specify what is considered to be used implicitly.
    /// </summary>
    [System.Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Same as <see cref="Itself"/>.
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Entity marked with attribute is considered used.
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Members of entity marked with attribute are considered used.
        /// </summary>
        Members = 2,

        /// <summary>
        /// Inherited entities are considered used.
        /// </summary>
        WithInheritors = 4,

        /// <summary>
        /// Entity marked with attribute and all its members considered used.
        /// </summary>
        WithMembers = Itself | Members,
    }
}
