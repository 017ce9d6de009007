/*
 * Integration tests of Validador21 that need the rules service. The ServicioReglas fixture starts
 * SRValidacionOSE.dll as a child process once for the class and kills it when the class is done.
 * Comprobantes are built in memory with a minimal UBL header, so a test varies only the file name
 * and the trailing elements. Tests that rewrite CodigosRetorno.json, stop the service or redirect
 * Console.Error undo the change in a finally block, so later tests find the normal state.
 */
using MSValidaciones.UBL21;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace MSValidaciones.Tests
{
    /// <summary>
    /// Inicia el sustituto del servicio de reglas (stubs/SRValidacionOSE) en la direccion VALIDACIONJAVA.
    /// </summary>
    public class ServicioReglas : IDisposable
    {
        /// <summary>
        /// Replaced on each Iniciar, so after Detener and then Iniciar it refers to the new
        /// process.
        /// </summary>
        private Process proceso;

        public ServicioReglas() => Iniciar();

        public void Iniciar()
        {
            // The listening address is read from the appSettings key VALIDACIONJAVA and passed as
            // the process's only argument. Standard output is redirected so the next line can wait
            // for output.
            proceso = Process.Start(new ProcessStartInfo("dotnet", "SRValidacionOSE.dll " + ConfigurationManager.AppSettings["VALIDACIONJAVA"])
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true
            });
            // El servicio escribe una linea cuando ya escucha.
            proceso.StandardOutput.ReadLine();
        }

        public void Detener()
        {
            // WaitForExit makes sure the old process has ended before a later Iniciar starts
            // another one on the same address.
            proceso.Kill();
            proceso.WaitForExit();
        }

        /// <summary>
        /// xUnit disposes a class fixture after every test in the class has run.
        /// </summary>
        public void Dispose() => Detener();
    }

    /// <summary>
    /// With IClassFixture, xUnit builds one ServicioReglas for all tests in this class and passes
    /// it to the constructor.
    /// </summary>
    public class Validador21Tests : IClassFixture<ServicioReglas>
    {
        private readonly ServicioReglas servicio;
        private readonly Validador21 validador = new Validador21();

        public Validador21Tests(ServicioReglas servicio) => this.servicio = servicio;

        /// <summary>
        /// Wraps the content in a root element named raiz, in its UBL namespace (Invoice,
        /// CreditNote or DebitNote), with version 2.1, customization 2.0 and the given ID. Then
        /// resto is appended word for word before the closing tag.
        /// </summary>
        private static byte[] Comprobante(string raiz, string id, string resto = "")
        {
            return Encoding.UTF8.GetBytes(
                $"<{raiz} xmlns=\"urn:oasis:names:specification:ubl:schema:xsd:{raiz}-2\"" +
                " xmlns:cbc=\"urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2\">" +
                $"<cbc:UBLVersionID>2.1</cbc:UBLVersionID><cbc:CustomizationID>2.0</cbc:CustomizationID><cbc:ID>{id}</cbc:ID>" +
                $"{resto}</{raiz}>");
        }

        /// <summary>
        /// Every factura built here has ID F001-1, so a file name with another serie, such as
        /// ...-F002-1.xml, fails the serie match.
        /// </summary>
        private RespuestaValidacion ValidarFactura(string nombreArchivo, string resto)
        {
            return validador.ValidarFactura(nombreArchivo, Comprobante("Invoice", "F001-1", resto));
        }

        [Theory]
        [InlineData("factura", 1)]
        [InlineData("boleta", 2)]
        [InlineData("notacredito", 3)]
        [InlineData("notadebito", 4)]
        [InlineData("serviciospublicos", 5)]
        public void ComprobanteCorrectoNoDaError(string tipo, short idTipoComprobante)
        {
            const string fecha = "<cbc:IssueDate>2026-12-01</cbc:IssueDate>";
            // Boleta and serviciospublicos reuse the Invoice root; only the method called, the
            // type code in the name and the serie change. The expected IdTipoComprobante goes from
            // 1 to 5 in row order.
            RespuestaValidacion respuesta = tipo switch
            {
                "factura" => validador.ValidarFactura("20100066603-01-F001-1.xml", Comprobante("Invoice", "F001-1", fecha)),
                "boleta" => validador.ValidarBoleta("20100066603-03-B001-2.xml", Comprobante("Invoice", "B001-2", fecha)),
                "notacredito" => validador.ValidarNotaDeCredito("20100066603-07-FC01-3.xml", Comprobante("CreditNote", "FC01-3", fecha)),
                "notadebito" => validador.ValidarNotaDeDebito("20100066603-08-FD01-4.xml", Comprobante("DebitNote", "FD01-4", fecha)),
                _ => validador.ValidarServiciosPublicos("20100066603-14-S001-5.xml", Comprobante("Invoice", "S001-5", fecha))
            };

            Assert.Null(respuesta.Error);
            Assert.Empty(respuesta.Observaciones);
            Assert.Equal(idTipoComprobante, respuesta.IdTipoComprobante);
        }

        [Fact]
        public void FalloDeEsquemaDa0306ConSuMensaje()
        {
            // A dd/MM/yyyy IssueDate is not a valid xs:date value, so the document fails its
            // schema and gets 0306.
            RespuestaValidacion respuesta = ValidarFactura("20100066603-01-F001-1.xml", "<cbc:IssueDate>01/12/2026</cbc:IssueDate>");

            Assert.Equal("0306", respuesta.Error.Codigo);
            Assert.Contains("esquema", respuesta.Error.Mensaje);
        }

        [Fact]
        public void SerieDistintaAlNombreDa1035ConElTextoDelServicioEnLaTraza()
        {
            // The serie in the name is F002 and the serie in the ID is F001. The test expects
            // 1035, with the service's text naming F002 in Traza.
            RespuestaValidacion respuesta = ValidarFactura("20100066603-01-F002-1.xml", "<cbc:IssueDate>2026-12-01</cbc:IssueDate>");

            Assert.Equal("1035", respuesta.Error.Codigo);
            Assert.Contains("serie", respuesta.Error.Mensaje);
            Assert.Contains("F002", respuesta.Traza);
        }

        [Fact]
        public void NotaVaciaDaObservacion4186ConSuMensaje()
        {
            // An empty cbc:Note must give observation 4186 and no error.
            RespuestaValidacion respuesta = ValidarFactura("20100066603-01-F001-1.xml", "<cbc:IssueDate>2026-12-01</cbc:IssueDate><cbc:Note/>");

            Assert.Null(respuesta.Error);
            Validacion observacion = Assert.Single(respuesta.Observaciones);
            Assert.Equal("4186", observacion.Codigo);
            Assert.Contains("nota", observacion.Mensaje);
        }

        [Fact]
        public void CodigoQueNoEstaEnElRepositorioQuedaSinMensaje()
        {
            string repositorio = Path.Combine(AppContext.BaseDirectory, "CodigosRetorno.json");
            string original = File.ReadAllText(repositorio);
            try
            {
                // An empty JSON object makes every lookup in GetValidacionxCodigo return null. The
                // 1035 error and the 4186 observation then keep their codes but lose their
                // messages.
                File.WriteAllText(repositorio, "{}");
                RespuestaValidacion respuesta = ValidarFactura("20100066603-01-F002-1.xml", "<cbc:IssueDate>2026-12-01</cbc:IssueDate><cbc:Note/>");

                Assert.Equal("1035", respuesta.Error.Codigo);
                Assert.Null(respuesta.Error.Mensaje);
                Assert.Null(Assert.Single(respuesta.Observaciones).Mensaje);
            }
            finally
            {
                // Restored even when an assertion fails, because other tests read the same file.
                File.WriteAllText(repositorio, original);
            }
        }

        [Fact]
        public void ServicioDetenidoDaErrorDeServicioYLoRegistra()
        {
            TextWriter salidaError = Console.Error;
            var registro = new StringWriter();
            // Stopping the shared service makes the call to it fail. The test expects code ----,
            // and a log line naming TransformarXsl, which LogHandlerSR writes as typeof(T).Name.
            servicio.Detener();
            try
            {
                // Console.Error is swapped only for the validation, so the StringWriter holds just
                // the lines it logs.
                Console.SetError(registro);
                RespuestaValidacion respuesta = ValidarFactura("20100066603-01-F001-1.xml", "<cbc:IssueDate>2026-12-01</cbc:IssueDate>");

                Assert.Equal("----", respuesta.Error.Codigo);
                Assert.Contains("servicio", respuesta.Error.Mensaje);
                Assert.Contains("TransformarXsl", registro.ToString());
            }
            finally
            {
                Console.SetError(salidaError);
                // Restarting keeps the fixture usable for the remaining tests in the class.
                servicio.Iniciar();
            }
        }
    }
}
