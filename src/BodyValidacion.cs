/*
 * Request body for the validation service; archivo carries Base64 XML.
 */
namespace MSValidaciones
{
    public class BodyValidacion
    {
        public string tipoDocumento { get; set; }
        public string nombreArchivo { get; set; }
        public string archivo { get; set; }
    }
}
