using System;
using System.Net;

namespace MimoNewUI.Tests
{
    // Starts the stand-in Mimo server at the address of App.config's APIServer.
    public class MimoServerFixture : IDisposable
    {
        private readonly HttpListener listener = MimoServer.Server.Start("http://127.0.0.1:8086/");

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
