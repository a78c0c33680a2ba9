using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using MileNor.Core.TwoMinuteWarning;
using Xunit;

namespace MileNor.Tests.Core
{
    public class TwoMinuteWarningAPIServiceTests
    {
        // The panels send feedback with the job id of a play's data and warn when a play has no
        // data: the service reads the job id and gives null for a play the server does not have.
        [Fact]
        public void PlaysDataCarryTheirJobAndAPlayWithoutDataIsNull()
        {
            using (var listener = new HttpListener())
            {
                // the service's address without a settings service: the local one
                listener.Prefixes.Add("http://localhost:7302/api/");
                listener.Start();
                var served = Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        var context = listener.GetContext();
                        var path = context.Request.Url.AbsolutePath;
                        context.Response.StatusCode = path == "/api/plays/data" && context.Request.HttpMethod == "POST" ? 200 : 404;
                        var body = Encoding.UTF8.GetBytes(context.Response.StatusCode == 200 ? "[{\"playId\":\"p1\",\"jobId\":\"j7\",\"playFieldValues\":{\"DN\":\"3\"}}]" : "");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });

                var data = TwoMinuteWarningAPIService.GetPlaysData(new[] { "p1" }).Single();
                Assert.Equal("j7", data.JobId);
                Assert.Equal("3", data.PlayFieldValues["DN"]);
                Assert.Null(TwoMinuteWarningAPIService.GetPlayData("p2"));
                served.Wait(5000);
            }
        }
    }
}
