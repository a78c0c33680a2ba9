/*
 * Defines the GoRout service: single sign-on login, logout, connection state, listing practices,
 * and uploading a play as a request that returns a response.
 */
using MileNor.Integrations.Core.Models.GoRout;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IGoRoutAPIService
    {
        bool IsConnected { get; }
        bool LoginSSO();
        void Logout();

        IEnumerable<Practice> GetPractices();
        UploadPlayResponse UploadPlay(UploadPlayRequest request);
    }
}
