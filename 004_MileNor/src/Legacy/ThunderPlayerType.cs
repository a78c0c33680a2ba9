/*
 * Two player kinds: ThunderCloud (0, the default) and Local (1).
 */
using System.ComponentModel.DataAnnotations;

namespace MileNor.Legacy
{
    internal enum ThunderPlayerType
    {
        ThunderCloud,
        Local,
    }
}
