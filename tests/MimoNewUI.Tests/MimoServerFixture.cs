using System;
using System.Configuration;
using System.Net;

namespace MimoNewUI.Tests
{
    // Starts the stand-in Mimo server at the address of App.config's APIServer.
    public class MimoServerFixture : IDisposable
    {
        /// <summary>
        /// HttpListener prefixes must end in "/", and APIServer is used without one.
        /// </summary>
        private readonly HttpListener listener = MimoServer.Server.Start(ConfigurationManager.AppSettings["APIServer"] + "/");

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
