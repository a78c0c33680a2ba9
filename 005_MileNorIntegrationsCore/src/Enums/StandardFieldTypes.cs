/*
 * Lists the standard field layouts: NFL, college, high school and CFL.
 */
namespace MileNor.Integrations.Core.Enums
{
    public enum StandardFieldTypes
    {
        NFL,
        College,
        HighSchool,
        CFL
    }
}
