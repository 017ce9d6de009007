// Ejemplo de la libreria: hace la parte del servicio anfitrion (que no esta en este repositorio)
// y escribe la respuesta como JSON.
// Uso, desde la raiz del repositorio: dotnet run --project ejemplo -- <accion> <archivo.xml> [<estilo.xsl>]
using MSValidaciones;
using MSValidaciones.UBL21;
using MSValidaciones.UBL21.Estandar.Firma;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

const string Uso = "Uso: dotnet run --project ejemplo -- <factura|boleta|notacredito|notadebito|serviciospublicos|guia|firma|antiguo|muestra> <archivo.xml> [<estilo.xsl>]";

string accion = args.ElementAtOrDefault(0);
if (accion == "muestra")
{
    // Validador lee los esquemas y la muestra relativos a la carpeta de trabajo.
    Directory.SetCurrentDirectory(AppContext.BaseDirectory);
    Console.WriteLine(JsonConvert.SerializeObject(new Validador().Validar()));
    return 0;
}
if (args.Length < 2 || (accion == "antiguo" && args.Length < 3))
{
    Console.Error.WriteLine(Uso);
    return 1;
}

string archivo = args[1];
string nombre = Path.GetFileName(archivo);
byte[] bytes = File.ReadAllBytes(archivo);
var validador = new Validador21();
RespuestaValidacion respuesta;
switch (accion)
{
    case "factura": respuesta = validador.ValidarFactura(nombre, bytes); break;
    case "boleta": respuesta = validador.ValidarBoleta(nombre, bytes); break;
    case "notacredito": respuesta = validador.ValidarNotaDeCredito(nombre, bytes); break;
    case "notadebito": respuesta = validador.ValidarNotaDeDebito(nombre, bytes); break;
    case "serviciospublicos": respuesta = validador.ValidarServiciosPublicos(nombre, bytes); break;
    case "guia": respuesta = validador.ValidarGuiaDeRemision(nombre, bytes); break;
    case "firma":
        XElement firma = XDocument.Load(archivo).Descendants(XName.Get("Signature", "http://www.w3.org/2000/09/xmldsig#")).FirstOrDefault();
        respuesta = new Validador21Manual().ValidarFirma(firma == null ? null : (SignatureType)new XmlSerializer(typeof(SignatureType)).Deserialize(firma.CreateReader()));
        break;
    case "antiguo":
        respuesta = new RespuestaValidacion();
#pragma warning disable CS0612
        // El tipo de comprobante no se indica en la linea de comandos.
        new TransformarXsl().TransformarAntiguo(0, archivo, nombre, args[2], respuesta);
#pragma warning restore CS0612
        break;
    default:
        Console.Error.WriteLine(Uso);
        return 1;
}
Console.WriteLine(JsonConvert.SerializeObject(respuesta, Formatting.Indented));
return 0;
