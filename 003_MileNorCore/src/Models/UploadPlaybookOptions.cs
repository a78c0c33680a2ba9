/*
 * Declares an empty options class whose constructor does nothing.
 */
using MileNor.Core.Models;

namespace MileNor.Core.Models
{
    public class UploadPlaybookOptions
    {
        public UploadPlaybookOptions()
        {

        }
    }
}
