using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace MimoNewUI.Tests
{
    public class MimoProcessorTests : IClassFixture<MimoServerFixture>
    {
        /// <summary>
        /// Read once from App.config. It is the base Url the recording calls receive and, with "/"
        /// added, the prefix the fixture listens on.
        /// </summary>
        private static readonly string server = ConfigurationManager.AppSettings["APIServer"];

        /// <summary>
        /// The station must exist first, because the login has to name its StationId.
        /// </summary>
        private static async Task<LogStationModel> Login(string name, string user)
        {
            ActiveStationModel station = await MimoProcessor.IniciaServicioMimo(new WorkstationModel { Name = name });
            return await MimoProcessor.LoginServicioMimo(new UserMimoModel { StationId = station.StationId, User = user });
        }

        /// <summary>
        /// Always logs in as ana, so the recording's LogId belongs to a new login at the given
        /// station.
        /// </summary>
        private static async Task<RecordingModel> Record(string name)
        {
            LogStationModel login = await Login(name, "ana");
            return await MimoProcessor.IniciaGrabacionMimo(new RecordingSendDataModel { Url = server, LogId = login.LogId });
        }

        [Fact]
        public async Task IniciaServicioMimo_KeepsTheStationOfAName()
        {
            ActiveStationModel first = await MimoProcessor.IniciaServicioMimo(new WorkstationModel { Name = "caja-1" });
            ActiveStationModel again = await MimoProcessor.IniciaServicioMimo(new WorkstationModel { Name = "caja-1" });
            ActiveStationModel other = await MimoProcessor.IniciaServicioMimo(new WorkstationModel { Name = "caja-2" });
            Assert.Equal("caja-1", first.Name);
            Assert.Equal(first.StationId, again.StationId);
            Assert.NotEqual(first.StationId, other.StationId);
        }

        [Fact]
        public async Task LoginServicioMimo_OpensAnActiveLogin()
        {
            ActiveStationModel station = await MimoProcessor.IniciaServicioMimo(new WorkstationModel { Name = "caja-3" });
            LogStationModel login = await MimoProcessor.LoginServicioMimo(new UserMimoModel { StationId = station.StationId, User = "luis" });
            Assert.Equal(station.StationId, login.StationId);
            Assert.Equal("luis", login.User);
            Assert.True(login.Active);
        }

        [Fact]
        public async Task LogoutServicioMimo_ClosesTheLogin()
        {
            LogStationModel login = await Login("caja-4", "eva");
            LogStationModel logout = await MimoProcessor.LogoutServicioMimo(login);
            Assert.Equal(login.LogId, logout.LogId);
            Assert.Equal("eva", logout.User);
            Assert.False(logout.Active);
        }

        [Fact]
        public async Task IniciaGrabacionMimo_StartsARecordingAtTheUrlSent()
        {
            LogStationModel login = await Login("caja-5", "ana");
            // Url is the bare server address here, while the state and lookup calls below get full
            // endpoint paths.
            RecordingModel recording = await MimoProcessor.IniciaGrabacionMimo(new RecordingSendDataModel { Url = server, LogId = login.LogId });
            Assert.Equal(login.LogId, recording.LogId);
            Assert.Equal("grabando", recording.State);
        }

        [Fact]
        public async Task TerminaGrabacionMimo_EndsTheRecording()
        {
            RecordingModel recording = await Record("caja-6");
            RecordingResultModel result = await MimoProcessor.TerminaGrabacionMimo(new RecordingSendDataModel { LogId = recording.LogId, RecordingId = recording.RecordingId });
            Assert.Equal(recording.RecordingId, result.RecordingId);
            Assert.Equal("terminada", result.State);
        }

        [Fact]
        public async Task CambiaEstadoGrabacionMimo_SetsTheStateSent()
        {
            RecordingModel recording = await Record("caja-7");
            RecordingResultModel result = await MimoProcessor.CambiaEstadoGrabacionMimo(new RecordingChangeSendDataModel { Url = server + "/api/mimo/estado.php", RecordingId = recording.RecordingId, State = "pausa" });
            Assert.Equal(recording.RecordingId, result.RecordingId);
            Assert.Equal("pausa", result.State);
        }

        [Fact]
        public async Task CambiaContextoGrabacionMimo_SetsTheContextSent()
        {
            RecordingModel recording = await Record("caja-8");
            // No Url and no State are sent. The assert on "grabando" checks that changing the
            // context leaves the state set at the start untouched.
            RecordingResultModel result = await MimoProcessor.CambiaContextoGrabacionMimo(new RecordingChangeSendDataModel { RecordingId = recording.RecordingId, Context = "venta" });
            Assert.Equal("venta", result.Context);
            Assert.Equal("grabando", result.State);
        }

        [Fact]
        public async Task EncuentraGrabacion_FindsTheStateAndContextStored()
        {
            RecordingModel recording = await Record("caja-9");
            // Both the state change and the context change must land before the lookup, which then
            // sees "pausa" and "queja" together.
            await MimoProcessor.CambiaEstadoGrabacionMimo(new RecordingChangeSendDataModel { Url = server + "/api/mimo/estado.php", RecordingId = recording.RecordingId, State = "pausa" });
            await MimoProcessor.CambiaContextoGrabacionMimo(new RecordingChangeSendDataModel { RecordingId = recording.RecordingId, Context = "queja" });
            RecordingResultModel found = await MimoProcessor.EncuentraGrabacion(new RecordingChangeSendDataModel { Url = server + "/api/mimo/encuentra.php", RecordingId = recording.RecordingId });
            Assert.Equal(recording.RecordingId, found.RecordingId);
            Assert.Equal("pausa", found.State);
            Assert.Equal("queja", found.Context);
        }

        [Fact]
        public async Task AgregaLogDebugMimo_CountsTheStationsMessages()
        {
            ActiveStationModel station = await MimoProcessor.IniciaServicioMimo(new WorkstationModel { Name = "caja-10" });
            // Logs counts per station: after "uno" and "dos" it is 2, which holds only while no
            // other test logs to caja-10.
            await MimoProcessor.AgregaLogDebugMimo(new LoggingSendDataModel { StationId = station.StationId, Message = "uno" });
            WorkstationResultModel result = await MimoProcessor.AgregaLogDebugMimo(new LoggingSendDataModel { StationId = station.StationId, Message = "dos" });
            Assert.Equal(station.StationId, result.StationId);
            Assert.Equal(2, result.Logs);
        }

        [Fact]
        public async Task ErrorAnswersSurfaceAsHttpRequestException()
        {
            // The server refuses an empty Name, and the test expects that refusal to surface as
            // HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => MimoProcessor.IniciaServicioMimo(new WorkstationModel { Name = "" }));
            // No test creates a LogId of 9999, so the logout has no login to close.
            await Assert.ThrowsAsync<HttpRequestException>(() => MimoProcessor.LogoutServicioMimo(new LogStationModel { LogId = 9999 }));
            LogStationModel login = await Login("caja-11", "ana");
            await MimoProcessor.LogoutServicioMimo(login);
            // After the logout the login is inactive, so starting a recording on it must fail as
            // well.
            await Assert.ThrowsAsync<HttpRequestException>(() => MimoProcessor.IniciaGrabacionMimo(new RecordingSendDataModel { Url = server, LogId = login.LogId }));
        }
    }
}
