/*
 * Station answer from IniciaServicioMimo; its StationId feeds logins and debug logs.
 */
namespace MimoNewUI
{
    public class ActiveStationModel
    {
        public int StationId { get; set; }
        public string Name { get; set; }
    }
}
