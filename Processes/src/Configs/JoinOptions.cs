namespace Processes.Configs
{
    /// <summary>
    /// Join option for line of yarn or fabric during process
    /// </summary>
    public enum JoinOptions
    {
        /// <summary>
        /// Do not join threadline or fabric
        /// </summary>
        NoJoin,
        /// <summary>
        /// Join threadline or fabric
        /// </summary>
        Join,
        /// <summary>
        /// Join in the same direction as previously
        /// </summary>
        JoinPreservingDirection
    }
}
