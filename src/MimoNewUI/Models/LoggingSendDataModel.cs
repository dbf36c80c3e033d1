/*
 * Request for AgregaLogDebugMimo: a debug Message stored under a StationId.
 */
namespace MimoNewUI
{
    public class LoggingSendDataModel
    {
        public int StationId { get; set; }
        public string Message { get; set; }
    }
}
