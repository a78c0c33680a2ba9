using MileNor.Core.Models.AI.Library;
using System.Threading;
using System.Threading.Tasks;

namespace MileNor.Core.Interfaces
{
    /// <summary>
    /// The client surface for the AI library-reasoning service.
    /// </summary>
    public interface ILibraryAIService
    {
        /// <summary>
        /// Check IsAvailable before calling SearchAsync or MatchAsync.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// The token has no default, so callers must pass one, using CancellationToken.None when
        /// there is nothing to cancel.
        /// </summary>
        Task<LibrarySearchResponse> SearchAsync(LibrarySearchRequest request, CancellationToken ct);
        Task<LibraryMatchResponse> MatchAsync(LibraryMatchRequest request, CancellationToken ct);
    }
}
