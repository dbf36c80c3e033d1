/*
 * Request for CambiaEstadoGrabacionMimo, CambiaContextoGrabacionMimo and EncuentraGrabacion;
 * callers fill only some fields.
 */
namespace MimoNewUI
{
    public class RecordingChangeSendDataModel
    {
        public string Url { get; set; }
        public int RecordingId { get; set; }
        public string State { get; set; }
        public string Context { get; set; }
    }
}
