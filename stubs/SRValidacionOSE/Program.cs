// Sustituto del servicio de reglas SRValidacionOSE (ver README). El servicio real aplica las reglas
// XSL de la autoridad tributaria a cada tipo de documento; este calcula su respuesta del pedido:
// la serie y el numero del cbc:ID deben coincidir con el nombre del archivo (RUC-TT-SERIE-NUMERO.xml)
// y cada cbc:Note del documento vacia o de mas de 250 caracteres da la observacion 4186.
// Uso: SRValidacionOSE http://127.0.0.1:8089/
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

XNamespace cbc = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";

var listener = new HttpListener();
listener.Prefixes.Add(args[0]);
listener.Start();
Console.WriteLine($"SRValidacionOSE escuchando en {args[0]}");

while (true)
{
    HttpListenerContext contexto = listener.GetContext();
    int estado = 200;
    string respuesta;
    try
    {
        if (contexto.Request.HttpMethod != "POST" || contexto.Request.Url.AbsolutePath != "/SRValidacionOSE/validacion")
        {
            estado = 404;
            respuesta = "No existe el recurso";
        }
        else
        {
            using var cuerpo = JsonDocument.Parse(contexto.Request.InputStream);
            respuesta = JsonSerializer.Serialize(Validar(
                cuerpo.RootElement.GetProperty("nombreArchivo").GetString(),
                cuerpo.RootElement.GetProperty("archivo").GetString()));
        }
    }
    catch (Exception ex)
    {
        estado = 500;
        respuesta = ex.Message;
    }
    byte[] datos = Encoding.UTF8.GetBytes(respuesta);
    contexto.Response.StatusCode = estado;
    contexto.Response.ContentType = estado == 200 ? "application/json" : "text/plain";
    contexto.Response.OutputStream.Write(datos, 0, datos.Length);
    contexto.Response.Close();
}

object Validar(string nombreArchivo, string archivo)
{
    XElement raiz = XDocument.Load(new MemoryStream(Convert.FromBase64String(archivo))).Root;
    string[] nombre = Path.GetFileNameWithoutExtension(nombreArchivo).Split('-');
    string[] id = ((string)raiz.Element(cbc + "ID") ?? "").Split('-');
    object error = null;
    if (id[0] != nombre[^2])
    {
        error = new { codigo = "1035", mensaje = $"La serie {id[0]} no coincide con la serie {nombre[^2]} del nombre del archivo" };
    }
    else if (id.Length < 2 || id[1] != nombre[^1])
    {
        error = new { codigo = "1036", mensaje = $"El numero {id.ElementAtOrDefault(1)} no coincide con el numero {nombre[^1]} del nombre del archivo" };
    }
    var observaciones = raiz.Elements(cbc + "Note")
        .Where(nota => nota.Value.Length == 0 || nota.Value.Length > 250)
        .Select(nota => new { codigo = "4186", mensaje = $"Nota de {nota.Value.Length} caracteres" })
        .ToList();
    return new { error, observaciones };
}
