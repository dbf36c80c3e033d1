/*
 * Request for IniciaServicioMimo, naming the workstation by its Name.
 */
namespace MimoNewUI
{
    public class WorkstationModel
    {
        public string Name { get; set; }
    }
}
