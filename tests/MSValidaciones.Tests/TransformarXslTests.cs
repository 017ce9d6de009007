/*
 * Runs the TransformarAntiguo path on the sample document with a test XSL, and checks how its
 * messages become the response's error code or its observation codes. The three cases differ only
 * in the name passed as nombreArchivo.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MSValidaciones.Tests
{
    public class TransformarXslTests
    {
        [Theory]
        [InlineData("observado.xml", null, "4186 4187")]
        [InlineData("rechazado.xml", "2111", "")]
        [InlineData("sin-codigo.xml", "xxxx", "")]
        public void MensajesDeSaxonDanErrorUObservaciones(string nombreArchivo, string error, string observaciones)
        {
            var respuesta = new RespuestaValidacion();

#pragma warning disable CS0612
            new TransformarXsl().TransformarAntiguo(Constantes.IdTipoBoleta, Path.Combine(AppContext.BaseDirectory, "B003-00000499-17430-XML.xml"),
                nombreArchivo, Path.Combine(AppContext.BaseDirectory, "Datos", "reglas.xsl"), respuesta);
#pragma warning restore CS0612

            Assert.Equal(error, respuesta.Error?.Codigo);
            // Observation codes are joined by spaces, so an expected empty string means no
            // observations were added.
            Assert.Equal(observaciones, string.Join(" ", respuesta.Observaciones.Select(o => o.Codigo)));
            // The type id passed in must come back unchanged on the response.
            Assert.Equal(Constantes.IdTipoBoleta, respuesta.IdTipoComprobante);
        }
    }
}
