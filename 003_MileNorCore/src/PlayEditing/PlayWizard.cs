/*
 * A named wizard configuration that groups play libraries, identified by a GUID string created
 * lazily.
 */
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.PlayEditing
{
    public class PlayWizard
    {
        private string _wizardId = null;
        /// <summary>
        /// The first read of an unset Id creates a GUID and keeps it. Assigning null makes the next
        /// read produce a new one.
        /// </summary>
        public string Id
        {
            get
            {
                if (_wizardId == null)
                    _wizardId = System.Guid.NewGuid().ToString();
                return _wizardId;
            }
            set
            {
                _wizardId = value;
            }
        }
        public string Name { get; set; }

        
        public IEnumerable<PlayLibrary> Libraries { get; set; } = Enumerable.Empty<PlayLibrary>();

        /// <summary>
        /// The copy gets the given name and cloned libraries but not Id, so it receives its own
        /// GUID on first read.
        /// </summary>
        public PlayWizard Clone(string name)
        {
            var result = new PlayWizard()
            {
                Name = name,
                Libraries = Libraries.Select(x => x.Clone()).ToList()
            }; ;

            
            return result;
        }
    }
}
