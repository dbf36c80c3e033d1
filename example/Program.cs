/*
 * Runs one workstation session through MimoProcessor's static calls and prints each answer to the
 * console. Ids flow forward from call to call. The StationId from IniciaServicioMimo feeds the
 * login, the login's LogId starts a recording, and that RecordingId drives the state, context,
 * lookup and end calls. A debug log and the logout follow. The order matters because each request
 * carries an id that only an earlier answer supplies.
 */
using MimoNewUI;
using System;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;

namespace MimoExample
{
    public class Program
    {
        // A workstation's day through MimoProcessor: dotnet run --project example -- WORKSTATION USER
        public static async Task<int> Main(string[] args)
        {
            // With no arguments both names fall back to the current machine and user. With one
            // argument, such as caja-1, only the user falls back.
            string name = args.Length > 0 ? args[0] : Environment.MachineName;
            string user = args.Length > 1 ? args[1] : Environment.UserName;
            // Without an APIServer key in App.config this is null, and the Urls built below shrink
            // to the bare paths, since concatenation treats null as empty.
            string server = ConfigurationManager.AppSettings["APIServer"];
            try
            {
                ActiveStationModel station = await MimoProcessor.IniciaServicioMimo(new WorkstationModel { Name = name });
                Console.WriteLine("IniciaServicioMimo: StationId " + station.StationId + ", Name " + station.Name);
                LogStationModel login = await MimoProcessor.LoginServicioMimo(new UserMimoModel { StationId = station.StationId, User = user });
                Console.WriteLine("LoginServicioMimo: LogId " + login.LogId + ", StationId " + login.StationId + ", User " + login.User + ", Active " + login.Active);
                RecordingModel recording = await MimoProcessor.IniciaGrabacionMimo(new RecordingSendDataModel { Url = server, LogId = login.LogId });
                Console.WriteLine("IniciaGrabacionMimo: RecordingId " + recording.RecordingId + ", LogId " + recording.LogId + ", State " + recording.State);
                RecordingResultModel result = await MimoProcessor.CambiaEstadoGrabacionMimo(new RecordingChangeSendDataModel { Url = server + "/api/mimo/estado.php", RecordingId = recording.RecordingId, State = "pausa" });
                Print("CambiaEstadoGrabacionMimo", result);
                result = await MimoProcessor.CambiaContextoGrabacionMimo(new RecordingChangeSendDataModel { RecordingId = recording.RecordingId, Context = "atencion a " + user });
                Print("CambiaContextoGrabacionMimo", result);
                result = await MimoProcessor.EncuentraGrabacion(new RecordingChangeSendDataModel { Url = server + "/api/mimo/encuentra.php", RecordingId = recording.RecordingId });
                Print("EncuentraGrabacion", result);
                result = await MimoProcessor.TerminaGrabacionMimo(new RecordingSendDataModel { LogId = login.LogId, RecordingId = recording.RecordingId });
                Print("TerminaGrabacionMimo", result);
                // For user ana and RecordingId 3 the message reads "ana grabo 3".
                WorkstationResultModel logs = await MimoProcessor.AgregaLogDebugMimo(new LoggingSendDataModel { StationId = station.StationId, Message = user + " grabo " + recording.RecordingId });
                Console.WriteLine("AgregaLogDebugMimo: StationId " + logs.StationId + ", Logs " + logs.Logs);
                // The logout answer replaces login, so the line below prints the Active flag the
                // server sent back, not the one from the login.
                login = await MimoProcessor.LogoutServicioMimo(login);
                Console.WriteLine("LogoutServicioMimo: LogId " + login.LogId + ", User " + login.User + ", Active " + login.Active);
                return 0;
            }
            catch (HttpRequestException e)
            {
                // Only HttpRequestException is caught and turned into exit code 1; any other
                // exception escapes Main.
                Console.WriteLine("Error: " + e.Message);
                return 1;
            }
        }

        /// <summary>
        /// A null State or Context prints as nothing, because string concatenation treats null as
        /// empty.
        /// </summary>
        private static void Print(string call, RecordingResultModel result)
        {
            Console.WriteLine(call + ": RecordingId " + result.RecordingId + ", State " + result.State + ", Context " + result.Context);
        }
    }
}
