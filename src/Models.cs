/*
 * Data carried through validation. RespuestaXsl and ValidacionXsl read the service's JSON by the
 * keys in their JsonProperty attributes. RespuestaValidacion gathers the result: an optional
 * blocking Error plus Observaciones, with each Validacion holding a code, the source text in Linea
 * and a Mensaje filled in later.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MSValidaciones
{
    /// <summary>
    /// Respuesta de Validacion XSL Java
    /// </summary>
    public class RespuestaXsl
    {
        [JsonProperty("error")]
        public ValidacionXsl Error { get; set; }

        [JsonProperty("observaciones")]
        public List<ValidacionXsl> Observaciones { get; set; }
    }

    public class ValidacionXsl
    {
        [JsonProperty("codigo")]
        public string Codigo { get; set; }

        [JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }

    /// <summary>
    /// Clases Genericas Temporales
    /// </summary>
    public class Validacion
    {
        public string Codigo { get; set; }

        public string Mensaje { get; set; }

        public string Linea { get; set; }
    }

    /// <summary>
    /// Clases para serializar temporalmente la respuesta de MS Validaciones
    /// </summary>
    public class RespuestaValidacion
    {
        /// <summary>
        /// Starts with an empty list so validators can Add observations without a null check.
        /// </summary>
        public RespuestaValidacion() => Observaciones = new List<Validacion>();

        public short IdTipoComprobante { get; set; }

        public Validacion Error { get; set; }

        public string Traza { get; set; }

        public List<Validacion> Observaciones { get; set; }
    }
}
