using System.Diagnostics.Tracing;
using System.Security.Cryptography;

namespace MileNor.Core
{
    /// <summary>
    /// Has no members; instances can be created but carry nothing.
    /// </summary>
    public class Constants
    {
        public Constants()
        {
        }
    }
}
