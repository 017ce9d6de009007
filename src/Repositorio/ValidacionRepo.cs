using MSEntidades.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace MSRepositorio.Implementacion
{
    public class ValidacionRepo
    {
        /// <summary>
        /// Archivo de codigos de retorno (codigo: mensaje) copiado junto al ensamblado.
        /// </summary>
        private static readonly string RutaCodigosRetorno = Path.Combine(AppContext.BaseDirectory, "CodigosRetorno.json");

        /// <summary>
        /// Devuelve null cuando el codigo no esta registrado.
        /// </summary>
        public ValidacionDTO GetValidacionxCodigo(string codigo)
        {
            var mensajes = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(RutaCodigosRetorno));
            return mensajes.TryGetValue(codigo, out string mensaje) ? new ValidacionDTO { MensajeRetorno = mensaje } : null;
        }
    }
}
