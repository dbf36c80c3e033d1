/*
 * Login request naming a User and the StationId from IniciaServicioMimo.
 */
namespace MimoNewUI
{
    public class UserMimoModel
    {
        public int StationId { get; set; }
        public string User { get; set; }
    }
}
