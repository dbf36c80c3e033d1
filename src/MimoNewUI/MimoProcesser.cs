/*
 * Sends requests to a set of remote HTTP endpoints. Each static method serializes its argument to
 * JSON, POSTs it, and turns the reply body into a result model. Most addresses are the APIServer
 * app setting plus a fixed path. IniciaGrabacionMimo, CambiaEstadoGrabacionMimo and
 * EncuentraGrabacion instead take their address from the model they are given. LoginServicioMimo
 * returns the LogStationModel type that LogoutServicioMimo takes, and IniciaGrabacionMimo and
 * TerminaGrabacionMimo take the same RecordingSendDataModel, so a caller can carry one call's data
 * into the next. The methods keep no state in this class; what they share is the client from
 * ApiHelper.ApiClient and the process-wide TLS setting that IniciaServicioMimo assigns.
 */
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;

namespace MimoNewUI
{
    public class MimoProcessor
    {
        public string Url { get; set; }
         /// <summary>
         /// Posts the workstation model to the APIServer base plus "/mimo/inicio.php", a path
         /// without the "/api" segment most other methods use, and returns the reply parsed as
         /// ActiveStationModel.
         /// </summary>
         public static async Task<ActiveStationModel> IniciaServicioMimo(WorkstationModel st)
        {
            // If the APIServer key is absent, the indexer yields null and ToString throws
            // NullReferenceException before any request is made. The base and path are joined by
            // plain concatenation, so a base ending in "/" gives a doubled slash: "srv/" becomes
            // "srv//mimo/inicio.php".
            string url = ConfigurationManager.AppSettings["APIServer"].ToString() + "/mimo/inicio.php";

            // SecurityProtocol is static and process-wide, so limiting it to TLS 1.2 here also
            // governs every later request in the process, including those sent by the other
            // methods once this one has run.
            System.Net.ServicePointManager.SecurityProtocol =
                System.Net.SecurityProtocolType.Tls12;

            // The using block disposes whatever ApiHelper.ApiClient returns when the method leaves
            // this block, whether it returns or throws.
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    // Uses default Newtonsoft settings, so public properties go out under their
                    // declared names and null properties are written as JSON null.
                    var json = JsonConvert.SerializeObject(st);
                    // Gives the request a Content-Type of application/json with a utf-8 charset,
                    // matching the encoding used for the serialized text.
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        // ResponseHeadersRead lets SendAsync finish once the headers arrive, and
                        // the body is read later. That read must stay inside this using, before
                        // the response is disposed. ConfigureAwait(false) lets the rest of the
                        // method continue on a thread-pool thread instead of the caller's
                        // synchronization context.
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            // A non-2xx status throws HttpRequestException here, so only
                            // successful responses reach the body read below.
                            response.EnsureSuccessStatusCode();
                            if (response.IsSuccessStatusCode)
                            {
                                // ReadAsAsync comes from System.Net.Http.Formatting and picks a
                                // media-type formatter by the response's Content-Type to
                                // deserialize the body into ActiveStationModel.
                                ActiveStationModel result = await
                                    response.Content.ReadAsAsync<ActiveStationModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }

         /// <summary>
         /// Posts the user model to APIServer plus "/api/mimo/conexion.php". The LogStationModel it
         /// returns is the type LogoutServicioMimo accepts, so the login result can be handed back
         /// at logout.
         /// </summary>
         public static async Task<LogStationModel> LoginServicioMimo(UserMimoModel st)
        {
            // Same lookup and concatenation rule as IniciaServicioMimo. The TLS protocol is not
            // set in this method; the request uses whatever ServicePointManager holds for the
            // process at that moment.
            string url = ConfigurationManager.AppSettings["APIServer"].ToString() + "/api/mimo/conexion.php";
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    var json = JsonConvert.SerializeObject(st);
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            if (response.IsSuccessStatusCode)
                            {
                                LogStationModel result = await
                                    response.Content.ReadAsAsync<LogStationModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }

         /// <summary>
         /// Posts the station log model to APIServer plus "/api/mimo/desconexion.php" and returns
         /// the reply as a newly deserialized LogStationModel, separate from the object passed in.
         /// </summary>
         public static async Task<LogStationModel> LogoutServicioMimo(LogStationModel st)
        {
            string url = ConfigurationManager.AppSettings["APIServer"].ToString() + "/api/mimo/desconexion.php";
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    var json = JsonConvert.SerializeObject(st);
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            if (response.IsSuccessStatusCode)
                            {
                                LogStationModel result = await
                                    response.Content.ReadAsAsync<LogStationModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the session calls, the base address comes from the model's Url rather than from
        /// configuration, so each recording request can target a host chosen by the caller.
        /// </summary>
        public static async Task<RecordingModel> IniciaGrabacionMimo(RecordingSendDataModel st)
        {
            // st.Url is used as the base and the path is appended as-is. If Url is null,
            // concatenation treats it as empty and the result is just the relative path
            // "/api/mimo/grabar.php".
            string url = st.Url + "/api/mimo/grabar.php";
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    // The whole model is serialized, so the Url used for addressing is also sent
                    // in the request body.
                    var json = JsonConvert.SerializeObject(st);
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            if (response.IsSuccessStatusCode)
                            {
                                RecordingModel result = await
                                    response.Content.ReadAsAsync<RecordingModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }

         /// <summary>
         /// Takes the same RecordingSendDataModel as IniciaGrabacionMimo but addresses APIServer
         /// plus "/mimo/fingrabar.php" and does not read st.Url for the address. When st.Url names
         /// a different host than APIServer, the two calls reach different servers.
         /// </summary>
         public static async Task<RecordingResultModel> TerminaGrabacionMimo(RecordingSendDataModel st)
        {
            string url = ConfigurationManager.AppSettings["APIServer"].ToString() + "/mimo/fingrabar.php";
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    var json = JsonConvert.SerializeObject(st);
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            if (response.IsSuccessStatusCode)
                            {
                                RecordingResultModel result = await
                                    response.Content.ReadAsAsync<RecordingResultModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// rec.Url is the complete endpoint and nothing is appended, so the caller must supply the
        /// full address including the path. The reply is parsed as RecordingResultModel.
        /// </summary>
        public static async Task<RecordingResultModel> CambiaEstadoGrabacionMimo(RecordingChangeSendDataModel rec)
        {
            string url = rec.Url;
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    // The same Url string that picks the endpoint is serialized into the body
                    // along with the rest of rec.
                    var json = JsonConvert.SerializeObject(rec);
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            if (response.IsSuccessStatusCode)
                            {
                                RecordingResultModel result = await
                                    response.Content.ReadAsAsync<RecordingResultModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shares its input type with CambiaEstadoGrabacionMimo, but the endpoint is fixed to
        /// APIServer plus "/api/mimo/cambio.php"; rec.Url reaches the server only inside the JSON
        /// body.
        /// </summary>
        public static async Task<RecordingResultModel> CambiaContextoGrabacionMimo(RecordingChangeSendDataModel rec)
        {
            string url = ConfigurationManager.AppSettings["APIServer"].ToString() + "/api/mimo/cambio.php";
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    var json = JsonConvert.SerializeObject(rec);
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            if (response.IsSuccessStatusCode)
                            {
                                RecordingResultModel result = await
                                    response.Content.ReadAsAsync<RecordingResultModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has the same steps as CambiaEstadoGrabacionMimo, with rec.Url used verbatim as the
        /// endpoint. Which server operation runs therefore depends only on the address the caller
        /// places in rec.
        /// </summary>
        public static async Task<RecordingResultModel> EncuentraGrabacion(RecordingChangeSendDataModel rec)
        {
            string url = rec.Url;
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    var json = JsonConvert.SerializeObject(rec);
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            if (response.IsSuccessStatusCode)
                            {
                                RecordingResultModel result = await
                                    response.Content.ReadAsAsync<RecordingResultModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Posts the log entry to APIServer plus "/api/mimo/log.php" and parses the reply as
        /// WorkstationResultModel. A failed request or non-2xx status throws like every other
        /// method here, so callers that log through this must catch those exceptions themselves.
        /// </summary>
        public static async Task<WorkstationResultModel> AgregaLogDebugMimo(LoggingSendDataModel log)
        {
            string url = ConfigurationManager.AppSettings["APIServer"].ToString() + "/api/mimo/log.php";
            using (var client = ApiHelper.ApiClient)
            {
                using (var request = new System.Net.Http.HttpRequestMessage
                    (System.Net.Http.HttpMethod.Post, url))
                {
                    var json = JsonConvert.SerializeObject(log);
                    using (var stringContent = new System.Net.Http.StringContent
                        (json, System.Text.Encoding.UTF8, "application/json"))
                    {
                        request.Content = stringContent;
                        using (System.Net.Http.HttpResponseMessage response = await client
                            .SendAsync(request, System.Net.Http.HttpCompletionOption
                            .ResponseHeadersRead).ConfigureAwait(false))
                        {
                            // A logging request rejected by the server raises HttpRequestException
                            // here, the same as a failed business call.
                            response.EnsureSuccessStatusCode();

                            if (response.IsSuccessStatusCode)
                            {
                                WorkstationResultModel result = await
                                    response.Content.ReadAsAsync<WorkstationResultModel>();
                                return result;
                            }
                            else
                            {
                                throw new Exception(response.ReasonPhrase);
                            }
                        }
                    }
                }
            }
        }
    }


}
