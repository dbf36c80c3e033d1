// Stand-in for the Mimo API server, a PHP web service that cannot be had here.
// It serves the nine endpoints that MimoNewUI.MimoProcessor calls, keeping
// stations, logins, recordings and log messages in memory while it runs.
using MimoNewUI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MimoServer
{
    public class Server
    {
        private static readonly object gate = new object();
        private static readonly Dictionary<string, ActiveStationModel> stations = new Dictionary<string, ActiveStationModel>();
        private static readonly Dictionary<int, LogStationModel> logins = new Dictionary<int, LogStationModel>();
        private static readonly Dictionary<int, RecordingResultModel> recordings = new Dictionary<int, RecordingResultModel>();
        private static readonly Dictionary<int, List<string>> logs = new Dictionary<int, List<string>>();

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8085/";
            Start(prefix);
            Console.WriteLine("Mimo stand-in server listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    _ = Task.Run(() => Serve(context));
                }
            });
            return listener;
        }

        private static void Serve(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            object answer;
            lock (gate)
            {
                answer = Answer(context.Request.Url.AbsolutePath, body);
            }
            if (answer is HttpStatusCode code)
            {
                context.Response.StatusCode = (int)code;
            }
            else
            {
                byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(json, 0, json.Length);
            }
            context.Response.Close();
        }

        private static T Read<T>(string body)
        {
            return JsonConvert.DeserializeObject<T>(body);
        }

        private static bool KnownStation(int stationId)
        {
            return stationId >= 1 && stationId <= stations.Count;
        }

        // Answers the model to send back, or the error status.
        private static object Answer(string path, string body)
        {
            switch (path)
            {
                case "/mimo/inicio.php":
                {
                    var st = Read<WorkstationModel>(body);
                    if (string.IsNullOrEmpty(st.Name)) return HttpStatusCode.BadRequest;
                    if (!stations.TryGetValue(st.Name, out ActiveStationModel station))
                    {
                        station = new ActiveStationModel { StationId = stations.Count + 1, Name = st.Name };
                        stations[st.Name] = station;
                    }
                    return station;
                }
                case "/api/mimo/conexion.php":
                {
                    var st = Read<UserMimoModel>(body);
                    if (string.IsNullOrEmpty(st.User)) return HttpStatusCode.BadRequest;
                    if (!KnownStation(st.StationId)) return HttpStatusCode.NotFound;
                    var login = new LogStationModel { LogId = logins.Count + 1, StationId = st.StationId, User = st.User, Active = true };
                    logins[login.LogId] = login;
                    return login;
                }
                case "/api/mimo/desconexion.php":
                {
                    var st = Read<LogStationModel>(body);
                    if (!logins.TryGetValue(st.LogId, out LogStationModel login)) return HttpStatusCode.NotFound;
                    login.Active = false;
                    return login;
                }
                case "/api/mimo/grabar.php":
                {
                    var st = Read<RecordingSendDataModel>(body);
                    if (!logins.TryGetValue(st.LogId, out LogStationModel login) || !login.Active) return HttpStatusCode.NotFound;
                    var recording = new RecordingResultModel { RecordingId = recordings.Count + 1, State = "grabando" };
                    recordings[recording.RecordingId] = recording;
                    return new RecordingModel { RecordingId = recording.RecordingId, LogId = st.LogId, State = recording.State };
                }
                case "/mimo/fingrabar.php":
                {
                    var st = Read<RecordingSendDataModel>(body);
                    if (!recordings.TryGetValue(st.RecordingId, out RecordingResultModel recording)) return HttpStatusCode.NotFound;
                    recording.State = "terminada";
                    return recording;
                }
                case "/api/mimo/estado.php":
                case "/api/mimo/cambio.php":
                case "/api/mimo/encuentra.php":
                {
                    var rec = Read<RecordingChangeSendDataModel>(body);
                    if (!recordings.TryGetValue(rec.RecordingId, out RecordingResultModel recording)) return HttpStatusCode.NotFound;
                    if (path == "/api/mimo/estado.php") recording.State = rec.State;
                    if (path == "/api/mimo/cambio.php") recording.Context = rec.Context;
                    return recording;
                }
                case "/api/mimo/log.php":
                {
                    var log = Read<LoggingSendDataModel>(body);
                    if (!KnownStation(log.StationId)) return HttpStatusCode.NotFound;
                    if (!logs.ContainsKey(log.StationId)) logs[log.StationId] = new List<string>();
                    logs[log.StationId].Add(log.Message);
                    Console.WriteLine("station " + log.StationId + ": " + log.Message);
                    return new WorkstationResultModel { StationId = log.StationId, Logs = logs[log.StationId].Count };
                }
                default:
                    return HttpStatusCode.NotFound;
            }
        }
    }
}
