/*
 * Runs Validador.Validar on the sample document in the output folder and captures what it writes
 * to the console. A valid sample must write nothing; a sample whose date breaks the schema must
 * write a message naming IssueDate. Validar must return true in both cases.
 */
using System;
using System.IO;
using Xunit;

namespace MSValidaciones.Tests
{
    public class ValidadorTests
    {
        /// <summary>
        /// A relative path, so it is resolved against the current working directory.
        /// </summary>
        private const string Muestra = "B003-00000499-17430-XML.xml";

        /// <summary>
        /// Ejecuta Validar en la carpeta de salida y devuelve lo que escribe en la consola.
        /// </summary>
        private static string ValidarMuestra()
        {
            TextWriter salida = Console.Out;
            var consola = new StringWriter();
            try
            {
                // Console.Out is restored in finally, so a failing assertion does not leave later
                // tests writing into this buffer.
                Console.SetOut(consola);
                Assert.True(new Validador().Validar());
            }
            finally
            {
                Console.SetOut(salida);
            }
            return consola.ToString();
        }

        [Fact]
        public void MuestraValidaNoEscribeNada()
        {
            Assert.Equal("", ValidarMuestra());
        }

        [Fact]
        public void MuestraQueRompeElEsquemaEscribeElMensaje()
        {
            string original = File.ReadAllText(Muestra);
            try
            {
                // A dd/MM/yyyy date is not a valid xs:date. The original text is written back in
                // finally, so other tests see the valid sample.
                File.WriteAllText(Muestra, original.Replace("<cbc:IssueDate>2026-11-30", "<cbc:IssueDate>30/11/2026"));

                Assert.Contains("IssueDate", ValidarMuestra());
            }
            finally
            {
                File.WriteAllText(Muestra, original);
            }
        }
    }
}
