/*
 * Sends an XML document to an external validation service and folds the reply into the caller's
 * RespuestaValidacion, which is filled in place rather than returned. Transformar maps the numeric
 * document id to a document code, and ValidarPorServicio posts the Base64 file and turns any
 * exception into an error reply. GenerarTraza and GenerarValidaciones then copy that reply into
 * Traza, Error and Observaciones. TransformarAntiguo instead runs Saxon under Java on a local file
 * and parses its stderr, using ObtenerCodigo to cut out each four-character code.
 */
using CLExcepciones.Implementacion;
using CLExcepciones.Interface;
using CLUtilitarios.UtilitarioRestFul;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace MSValidaciones
{
    public class TransformarXsl
    {
        #region Propiedades
        private ILogSR ExceptionSR = new LogHandlerSR<TransformarXsl>();
        #endregion
        #region Publicos
        public void Transformar(short idTipoComprobante, string nombreXml, byte[] archivo, RespuestaValidacion respuesta)
        {
            #region Nueva Logica via Api Rest
            respuesta.IdTipoComprobante = idTipoComprobante;

            // Ids other than these four leave the code empty, and it is sent that way.
            string tipoDocumento = "";
            if (idTipoComprobante == Constantes.IdTipoFactura)
            {
                tipoDocumento = "01";
            }
            else if (idTipoComprobante == Constantes.IdTipoBoleta)
            {
                tipoDocumento = "03";
            }
            else if (idTipoComprobante == Constantes.IdTipoNotaDeCredito)
            {
                tipoDocumento = "07";
            }
            else if (idTipoComprobante == Constantes.IdTipoNotaDeDebito)
            {
                tipoDocumento = "08";
            }

            RespuestaXsl respuestaXsl = ValidarPorServicio(tipoDocumento, nombreXml, Convert.ToBase64String(archivo));
            respuesta.Traza = GenerarTraza(respuestaXsl);
            // Appends to Observaciones and sets Error only when the reply has one, so an Error
            // already on respuesta survives a reply without one.
            GenerarValidaciones(respuesta, respuestaXsl);

            #endregion
        }

        [Obsolete]
        public void TransformarAntiguo(short idTipoComprobante, string pathXml, string nombreXml, string nombreXsl, RespuestaValidacion respuesta)
        {
            #region Vieja Logica con archivos locales
            string textoSalida;

            using Process compilador = new Process();

            // Saxon takes -o: with the output file, then the source XML, the stylesheet, and the
            // file name as a name=value parameter; ArgumentList passes each item as its own
            // argument.
            ProcessStartInfo processInfo = new ProcessStartInfo
            {
                FileName = $"{Constantes.RutaJava}java.exe",
                ArgumentList = { "-jar", Constantes.PathSaxonJar, "-o:" + Constantes.ArchivoOutputTemporal, pathXml, nombreXsl, $"{Constantes.ParametroSaxonNombreArchivo}={nombreXml}" },
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true
            };

            compilador.StartInfo = processInfo;
            compilador.Start();
            // Stderr is read to the end before WaitForExit, since waiting first could stall once
            // the child process fills the pipe.
            textoSalida = compilador.StandardError.ReadToEnd();
            compilador.WaitForExit();
            // Each Substring drops one line by resuming after the first newline; when there is no
            // newline, IndexOf gives -1 and Substring(0) keeps all of the text. So "a\nb\nc"
            // becomes "c".
            textoSalida = textoSalida.Substring(textoSalida.IndexOf('\n') + 1);
            textoSalida = textoSalida.Substring(textoSalida.IndexOf('\n') + 1);
            respuesta.Traza = textoSalida;
            respuesta.IdTipoComprobante = idTipoComprobante;

            if (!string.IsNullOrEmpty(textoSalida))
            {
                var lineas = textoSalida.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None).ToList();
                // Contains is case-sensitive, so errorCode lines match only the first test; lines
                // containing neither word are dropped.
                var textSegmentado = lineas.Where(x => x.Contains("errorCode") || x.Contains("code")).ToList();

                //Si obtengo 0 mensajes con la validacion que se toma salio algo mal desde java, Concatenar todo el mensaje.
                if (textSegmentado.Count == 0)
                {
                    respuesta.Error = new Validacion
                    {
                        Codigo = "xxxx",
                        Linea = "xxxx"
                    };
                    return;
                }

                //Es un error
                if (textSegmentado[0].Contains("errorCode"))
                {
                    // Only the first matching line decides: an errorCode line in that position
                    // ends processing, and the remaining lines are ignored.
                    respuesta.Error = new Validacion
                    {
                        Linea = textSegmentado[0],
                        Codigo = ObtenerCodigo(textSegmentado[0])
                    };
                    return;
                }

                //Son observaciones
                foreach (var item in textSegmentado)
                {
                    // A later errorCode line still lands here as an observation, read at offset
                    // 11.
                    respuesta.Observaciones.Add(new Validacion
                    {
                        Linea = item,
                        Codigo = ObtenerCodigo(item)
                    });
                }
            }
            #endregion
        }

        /// <summary>
        /// Offsets count from the start of the line, not from the keyword: a line containing
        /// errorCode yields characters 11 to 14, and any other line yields characters 5 to 8. For
        /// "errorCode: 2033 x" that is "2033"; a line shorter than the offset plus 4 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string ObtenerCodigo(string linea)
        {
            int inicioCodigo = 5;
            if (linea.Contains("errorCode"))
            {
                inicioCodigo = 11;
            }
            return linea.Substring(inicioCodigo, 4);
        }
        #endregion
        #region Privados
        /// <summary>
        /// Posts the same three fields as serialized JSON and returns null for any status other
        /// than 200; otherwise it returns the deserialized reply.
        /// </summary>
        [Obsolete]
        private RespuestaXsl ValidarPorServicioAntiguo(string tipoDocumento, string nombreXml, string archivo)
        {
            #region RestSharpClient
            var client = new RestClient("http://validacion.example:8080");

            var request = new RestRequest("SRValidacionOSE/validacion", Method.POST);
            var body = new
            {
                tipoDocumento,
                nombreArchivo = nombreXml,
                archivo
            };
            var jBody = JsonConvert.SerializeObject(body);

            request.AddParameter("application/json", jBody, ParameterType.RequestBody);
            request.RequestFormat = DataFormat.Json;
            IRestResponse response = client.Execute(request);
            return response.StatusCode != System.Net.HttpStatusCode.OK ? null : JsonConvert.DeserializeObject<RespuestaXsl>(response.Content);
            #endregion
        }

        private RespuestaXsl ValidarPorServicio(string tipoDocumento, string nombreXml, string archivo)
        {
            #region UtilitarioRest
            // Any exception becomes a reply with code "----", the exception message and an empty
            // observation list. The later steps therefore run unchanged, and the caller gets an
            // Error rather than an exception.
            try
            {

                RequestRestFul<BodyValidacion> request = new RequestRestFul<BodyValidacion>();
                request.BaseUrl = "VALIDACIONJAVA";
                request.Body = new BodyValidacion
                {
                    tipoDocumento = tipoDocumento,
                    nombreArchivo = nombreXml,
                    archivo = archivo
                };
                request.Token = "";

                return RestFulCliente.PostRestFul<RespuestaXsl, BodyValidacion>("SRValidacionOSE/validacion", request);
            }
            catch (Exception exc)
            {
                ExceptionSR.Error("Error en Validador XSL", exc, "VALIDADOR");
                return new RespuestaXsl
                {
                    Error = new ValidacionXsl
                    {
                        Codigo = "----",
                        Mensaje = exc.Message
                    },
                    Observaciones = new List<ValidacionXsl>()
                };
            }
            #endregion
        }

        /// <summary>
        /// Joins messages with "|": error "A" with observations "B" and "C" gives "A|B|C". Without
        /// an error, the result starts with the separator, as in "|B|C".
        /// </summary>
        private string GenerarTraza(RespuestaXsl respuestaXsl)
        {
            string traza = "";
            if(respuestaXsl.Error != null)
            {
                traza = respuestaXsl.Error.Mensaje;
            }
            if (respuestaXsl.Observaciones.Count > 0)
            {
                foreach (var item in respuestaXsl.Observaciones)
                {
                    traza += "|" + item.Mensaje;
                }
            }
            return traza;
        }

        /// <summary>
        /// Service text goes into Linea, because Validador21 later overwrites Mensaje with the
        /// repository text for each Codigo.
        /// </summary>
        private void GenerarValidaciones(RespuestaValidacion respuesta, RespuestaXsl respuestaXsl)
        {
            if (respuestaXsl.Error != null)
            {
                respuesta.Error = new Validacion
                {
                    Linea = respuestaXsl.Error.Mensaje,
                    Codigo = respuestaXsl.Error.Codigo
                };
            }
            if (respuestaXsl.Observaciones.Count > 0)
            {
                foreach(var item in respuestaXsl.Observaciones)
                {
                    respuesta.Observaciones.Add(new Validacion
                    {
                        Linea = item.Mensaje,
                        Codigo = item.Codigo
                    });
                }
            }
        }
        #endregion
    }
}
