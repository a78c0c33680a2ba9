/*
 * Builds the StartNumber tag by joining the private "User." prefix to "StartNumber".
 */
namespace MileNor.Playbook.Core.Template
{
    public struct PresentationTags
    {
        private const string User = "User.";

        public const string StartNumber = PresentationTags.User + "StartNumber";
    }
}
