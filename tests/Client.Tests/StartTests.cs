/*
 * Starts the client with no server, runs the host loop, and checks that the login scene is active,
 * the SDK interface is set and no error was logged.
 */
using Client.Controls;
using Client.Scenes;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheLoginSceneAndRunsTheGameLoop()
        {
            using (ClientHarness client = new ClientHarness(withServer: false))
            {
                Host.Run(4);
                Assert.IsType<LoginScene>(DXControl.ActiveScene);
                Assert.NotNull(SDKManager.instance.sdkInterface);
                Assert.Empty(Host.Errors);
            }
        }
    }
}
