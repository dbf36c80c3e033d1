/*
 * Recording state and context returned by the change, lookup and end calls.
 */
namespace MimoNewUI
{
    public class RecordingResultModel
    {
        public int RecordingId { get; set; }
        public string State { get; set; }
        public string Context { get; set; }
    }
}
