using System.Net.Http;

namespace MimoNewUI
{
    public static class ApiHelper
    {
        // Every call of MimoProcessor disposes the client it gets, so each get is a new one.
        public static HttpClient ApiClient
        {
            // A disposed HttpClient cannot send again, so none is shared.
            get { return new HttpClient(); }
        }
    }
}
