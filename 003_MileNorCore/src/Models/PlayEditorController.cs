/*
 * Declares an empty class that has only a parameterless constructor and no state.
 */
namespace MileNor.Core.Models
{
    public class PlayEditorController
    {
        public PlayEditorController()
        {
        }
    }
}
