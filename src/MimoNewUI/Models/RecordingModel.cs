/*
 * Recording started by IniciaGrabacionMimo, tying a RecordingId to its LogId.
 */
namespace MimoNewUI
{
    public class RecordingModel
    {
        public int RecordingId { get; set; }
        public int LogId { get; set; }
        public string State { get; set; }
    }
}
