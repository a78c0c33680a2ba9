/*
 * Contract for service host strings: one read-only property per known host, and a lookup by host
 * key that yields production, test and development endpoints.
 */
using System.Threading;
using System.Threading.Tasks;

namespace MileNor.Core.Interfaces
{
    public interface IHostService
    {
        // Convenience access to commonly used hosts
        string ApplicationAPIHost { get; }
        string HudlAPIHost { get; }
        string CatapultAPIHost { get; }
        string QwikCutAPIHost { get; }
        string LearnToWinAPIHost { get; }
        string VideoHost { get; }
        string GoRoutHost { get; }
        string LANTATRAHost { get; }
        string AIModelHost { get; }
        string BrokerHost { get; }
        string ConversionHost { get; }

        /// <summary>
        /// HostKeys holds one constant per property above, and the three out parameters follow
        /// HostEnvironmentNames' prod, test and dev order.
        /// </summary>
        bool TryGetEndpoints(string hostKey, out string prod, out string test, out string dev);
        /// <summary>
        /// Asynchronous, with a cancellation token that defaults to none.
        /// </summary>
        Task<bool> IsDevEndpointReachableAsync(string hostKey, CancellationToken cancellationToken = default);
    }
}
