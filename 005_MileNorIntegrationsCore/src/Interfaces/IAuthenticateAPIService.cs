namespace MileNor.Integrations.Core.Interfaces
{
    public interface IAuthenticateAPIService
    {
        bool IsConnected { get; }
        string Username { get; }
        /// <summary>
        /// Takes no arguments, so any credentials it needs must come from the implementation or an
        /// interactive prompt.
        /// </summary>
        bool Login(); // For interactive login (if needed)
    }
}
