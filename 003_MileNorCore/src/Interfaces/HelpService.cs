/*
 * Turns a help topic name into a URL. It looks the name up in help links fetched once through
 * IHelpAPI and kept in memory. It falls back to a fixed default URL when the machine is offline,
 * the fetch throws or no link matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Models.Help;

namespace MileNor.Core.Interfaces
{
    using ClientAPIs;

    public class HelpService : IHelpService
    {
        private const string Default = "https://www.youtube.com/@HelpVideosChannel/playlists";

        private readonly IHelpAPI _helpAPI;
        
        /// <summary>
        /// Stays null until a fetch succeeds, so an offline or failed call retries on the next
        /// request; once set, it is never refreshed.
        /// </summary>
        private IEnumerable<HelpLinks> _cachedHelpLinks = null;

        public HelpService(IHelpAPI helpAPI)
        {
            _helpAPI = helpAPI;
        }

        public string GetHelpTopicUrl(string topic)
        {
            if (_cachedHelpLinks == null)
            {
                if (ServiceRegistry.AddInEnvironment.IsInternetAvailable())
                {
                    try
                    {
                        _cachedHelpLinks = _helpAPI.GetHelpLinks();
                    }
                    catch
                    {
                        return Default;
                    }
                }
                else
                {
                    return Default;
                }
            }

            // Names are compared ignoring case, and the first matching link wins.
            var help = _cachedHelpLinks.FirstOrDefault(h => h.Name.Equals(topic, StringComparison.OrdinalIgnoreCase));

            return help?.Url ?? Default;
        }
    }
}
