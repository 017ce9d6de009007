/*
 * Validates XML bytes against a prepared schema set and records problems in the caller's
 * RespuestaValidacion. Each event overwrites Error and Traza, so after several violations only the
 * last one remains, always with CodigoErrorXsd.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace MSValidaciones
{
    public class ValidarXsd
    {
        public void Validar(byte[] archivo, XmlSchemaSet schema, RespuestaValidacion respuesta)
        {
            using (XmlReader archivoXmlReader = XmlReader.Create(new MemoryStream(archivo)))
            {
                XDocument doc = XDocument.Load(archivoXmlReader);

                doc.Validate(schema, (sender, e) => {
                    respuesta.Error = new Validacion
                    {
                        Codigo = Constantes.CodigoErrorXsd,
                        Linea = e.Message
                    };
                    respuesta.Traza = sender + "|" + e.Message;
                });
            }
        }
    }
}
