/*
 * String keys naming library storage sources; each value equals its field name.
 */
namespace MileNor.Core.Structs
{
    public class LibraryFactoryTypes
    {
        public const string Local = "Local";
        public const string OneDrive = "OneDrive";
        public const string GDrive = "GDrive";
        public const string Ethos = "Ethos";
    }
}
