/*
 * Request to start a recording (Url, LogId) or end one (LogId, RecordingId).
 */
namespace MimoNewUI
{
    public class RecordingSendDataModel
    {
        public string Url { get; set; }
        public int LogId { get; set; }
        public int RecordingId { get; set; }
    }
}
