/*
 * Runs the client against the harness's server: the handshake must bring up the login form with
 * SDKManager's PassWord filled in, and stopping the server must show its message.
 */
using Client.Envir.LoginEnvir;
using Xunit;

namespace Client.Tests
{
    public class LoginConnectionTests
    {
        [Fact]
        public void HandshakeShowsTheLoginFormAndAServerStopShowsItsReason()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.Until(() => client.Find("LoginView/Login") != null, "the login form");
                Assert.False(string.IsNullOrEmpty(SDKManager.instance.PassWord));

                // Once the stop is shown, no login connection may remain.
                client.Server.Stop();
                client.UntilShown("服务器关闭");
                Assert.Null(LOGEnvir.Connection);
            }
        }
    }
}
