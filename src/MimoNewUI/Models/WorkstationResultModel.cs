/*
 * Answer of AgregaLogDebugMimo; Logs counts the station's stored messages.
 */
namespace MimoNewUI
{
    public class WorkstationResultModel
    {
        public int StationId { get; set; }
        public int Logs { get; set; }
    }
}
