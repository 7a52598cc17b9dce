using System.Collections.Generic;

namespace TaldaRio
{
    /// <summary>
    /// Interface to define Shouter Banks from code.
    /// </summary>
    public interface IShouterBankDefinition
    {
        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <returns>The keys.</returns>
        List<string> GetKeys();
    }
}
