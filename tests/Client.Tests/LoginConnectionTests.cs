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

                client.Server.Stop();
                client.Until(() => UnityEngine.Host.Screen().Contains("服务器关闭"), "the server-closing box");
                Assert.Null(LOGEnvir.Connection);
            }
        }
    }
}
