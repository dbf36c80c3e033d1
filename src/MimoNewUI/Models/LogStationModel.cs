/*
 * Login from LoginServicioMimo, passed back whole to LogoutServicioMimo; Active marks it open.
 */
namespace MimoNewUI
{
    public class LogStationModel
    {
        public int LogId { get; set; }
        public int StationId { get; set; }
        public string User { get; set; }
        public bool Active { get; set; }
    }
}
