using System.Collections.Generic;

namespace Processes.Tools
{
    /// <summary>
    /// Compares two ProcessConfig for type equality
    /// </summary>
    public class ToolTypeComparer : IEqualityComparer<IProcessConfig>
    {
        /// <summary>
        /// Compared two ProcessConfig for type equality
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(IProcessConfig x, IProcessConfig y)
        {
            return x?.GetType() == y?.GetType();
        }

        /// <summary>
        /// Get the hash code for the type of the object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(IProcessConfig obj)
        {
            return obj.GetType().GetHashCode();
        }
    }
}
