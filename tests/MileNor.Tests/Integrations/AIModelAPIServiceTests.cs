/*
 * Checks AIModelAPIService against a local AIModel host. A chat gets the host's echoed answer, and
 * TryConnect succeeds with no error. A service pointed at a port where nothing is listening
 * returns a failed response of kind "transport" rather than throwing.
 */
using MileNor.Integrations.Core.ClientAPIs;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Servers;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// The AI model service's chat door, against the AI model host's stand-in.
    /// </summary>
    public class AIModelAPIServiceTests
    {
        [Fact]
        public void ChatAnswersAndAnUnreachableHostIsATransportError()
        {
            var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
            using (var server = new HostServer())
            {
                server.Start("AIModel", url);
                // The URL and key are passed as delegates, and the last argument is passed as
                // given.
                var service = new AIModelAPIService(() => url, () => "key", "fn");

                Assert.Equal("(AI model stand-in) You asked: Which plays beat cover 2?", service.Chat("Be brief.", "Which plays beat cover 2?"));
                Assert.True(service.TryConnect(out var error));
                Assert.Null(error);
            }

            // The port was just found free and has no server behind it, so the request cannot
            // connect.
            var offline = new AIModelAPIService(() => "http://127.0.0.1:" + LocalPort.Free() + "/api/", () => "key", "fn");
            var response = offline.Chat(new AIChatRequest { Messages = { new AIChatMessage(AIChatMessage.Roles.User, "hi") } });
            Assert.False(response.IsSuccess);
            Assert.Equal("transport", response.ErrorKind);
        }
    }
}
