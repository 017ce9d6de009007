/*
 * Tests the manual rules for despatch advices (guias) and for XML signatures. The guia tests start
 * from one valid document and change a single literal by string replacement, so each case breaks
 * exactly one rule and asserts that rule's code. The signature tests take the ds:Signature of the
 * sample document, remove one named part and deserialize the rest. Parallel tests are turned off
 * for the whole assembly, because other test classes rewrite shared files and redirect console
 * streams while they run.
 */
using MSValidaciones.UBL21;
using MSValidaciones.UBL21.Estandar.Firma;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MSValidaciones.Tests
{
    public class Validador21ManualTests
    {
        /// <summary>
        /// Name in RUC-TT-SERIE-NUMERO form. Its serie T001 and number 123 must match cbc:ID in
        /// GuiaCorrecta; the 1035 and 1036 cases break that match.
        /// </summary>
        private const string NombreGuia = "20100066603-09-T001-123.xml";

        /// <summary>
        /// Passes every rule: version 2.1, customization 2.0, type code 09, and one OrderReference
        /// with a T serie and type code 09.
        /// </summary>
        private const string GuiaCorrecta =
            "<DespatchAdvice xmlns=\"urn:oasis:names:specification:ubl:schema:xsd:DespatchAdvice-2\"" +
            " xmlns:cac=\"urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2\"" +
            " xmlns:cbc=\"urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2\">" +
            "<cbc:UBLVersionID>2.1</cbc:UBLVersionID><cbc:CustomizationID>2.0</cbc:CustomizationID>" +
            "<cbc:ID>T001-123</cbc:ID><cbc:IssueDate>2026-12-01</cbc:IssueDate>" +
            "<cbc:DespatchAdviceTypeCode>09</cbc:DespatchAdviceTypeCode>" +
            "<cac:OrderReference><cbc:ID>T001-100</cbc:ID><cbc:OrderTypeCode name=\"Guia de Remision\">09</cbc:OrderTypeCode></cac:OrderReference>" +
            "</DespatchAdvice>";

        private static RespuestaValidacion ValidarGuia(string guia)
        {
            return new Validador21().ValidarGuiaDeRemision(NombreGuia, Encoding.UTF8.GetBytes(guia));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GuiaCorrectaNoDaError(bool sinReferencia)
        {
            // The regex removes the whole OrderReference; the guia must still pass, which shows
            // the reference is optional.
            RespuestaValidacion respuesta = ValidarGuia(sinReferencia ? Regex.Replace(GuiaCorrecta, "<cac:OrderReference>.*</cac:OrderReference>", "") : GuiaCorrecta);

            Assert.Null(respuesta.Error);
            Assert.Empty(respuesta.Observaciones);
        }

        [Fact]
        public void NotasVaciasOLargasSonObservacionesYLaGuiaSigueAceptada()
        {
            // Adds an empty note, a 251-character note and a normal note, and makes the
            // OrderTypeCode name attribute 51 characters long. The expected result is 4186 for
            // each bad note, then 4187, with Error still null.
            string guia = GuiaCorrecta.Replace("</cbc:DespatchAdviceTypeCode>",
                "</cbc:DespatchAdviceTypeCode><cbc:Note></cbc:Note><cbc:Note>" + new string('x', 251) + "</cbc:Note><cbc:Note>Bien</cbc:Note>")
                .Replace("Guia de Remision", new string('n', 51));

            RespuestaValidacion respuesta = ValidarGuia(guia);

            Assert.Null(respuesta.Error);
            Assert.Equal(new[] { "4186", "4186", "4187" }, respuesta.Observaciones.Select(o => o.Codigo));
        }

        /// <summary>
        /// Each row gives the literal to replace, its replacement and the expected code. The
        /// trailing '&lt;' or closing tag keeps a match to one element. For example,
        /// '&lt;cbc:ID&gt;T001-123&lt;' changes the guia ID and leaves the OrderReference ID
        /// T001-100 alone.
        /// </summary>
        [Theory]
        [InlineData("<cbc:UBLVersionID>2.1<", "<cbc:UBLVersionID>2.0<", "2110")]
        [InlineData("<cbc:CustomizationID>2.0<", "<cbc:CustomizationID>1.0<", "2112")]
        [InlineData("<cbc:ID>T001-123<", "<cbc:ID>F001-123<", "1001")]
        [InlineData("<cbc:ID>T001-123<", "<cbc:ID>T002-123<", "1035")]
        [InlineData("<cbc:ID>T001-123<", "<cbc:ID>T001-124<", "1036")]
        [InlineData(">09</cbc:DespatchAdviceTypeCode>", ">31</cbc:DespatchAdviceTypeCode>", "1051")]
        [InlineData("</cac:OrderReference>", "</cac:OrderReference><cac:OrderReference><cbc:ID>T001-101</cbc:ID></cac:OrderReference>", "2753")]
        [InlineData("<cbc:ID>T001-100<", "<cbc:ID>F001-100<", "1055")]
        [InlineData(">09</cbc:OrderTypeCode>", ">01</cbc:OrderTypeCode>", "2755")]
        public void ValorIncorrectoDaElCodigoDeSuRegla(string original, string incorrecto, string codigo)
        {
            RespuestaValidacion respuesta = ValidarGuia(GuiaCorrecta.Replace(original, incorrecto));

            Assert.Equal(codigo, respuesta.Error?.Codigo);
        }

        /// <summary>
        /// Firma ds:Signature del documento de muestra, sin los elementos o atributos indicados.
        /// </summary>
        private static SignatureType FirmaDeMuestra(string quitar = null)
        {
            // Single throws unless the sample holds exactly one signature.
            XElement firma = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "B003-00000499-17430-XML.xml"))
                .Descendants(XName.Get("Signature", "http://www.w3.org/2000/09/xmldsig#")).Single();
            // Matching by local name removes every element with that name; for example,
            // 'Reference' drops every ds:Reference. When quitar is null nothing matches, so the
            // signature comes back whole.
            firma.Descendants().Where(e => e.Name.LocalName == quitar).Remove();
            // Only attributes of the Signature element itself are removed, which is how 'Id' is
            // taken off.
            firma.Attributes(quitar).Remove();
            return (SignatureType)new XmlSerializer(typeof(SignatureType)).Deserialize(firma.CreateReader());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("Id")]
        public void FirmaCompletaNoDaError(string atributoOpcional)
        {
            // Id is optional: a signature without it must still give no error.
            Assert.Null(new Validador21Manual().ValidarFirma(FirmaDeMuestra(atributoOpcional)).Error);
        }

        [Theory]
        [InlineData(null, "2085")]
        [InlineData("CanonicalizationMethod", "2087")]
        [InlineData("SignatureMethod", "2089")]
        [InlineData("Reference", "2091")]
        [InlineData("Transforms", "2093")]
        [InlineData("DigestMethod", "2095")]
        [InlineData("DigestValue", "2097")]
        [InlineData("SignatureValue", "2099")]
        public void ParteFaltanteDeLaFirmaDaSuCodigo(string parte, string codigo)
        {
            // A null signature stands for a document that has no signature at all and is expected
            // to give 2085. Each other row leaves out one part.
            SignatureType firma = parte == null ? null : FirmaDeMuestra(parte);

            Assert.Equal(codigo, new Validador21Manual().ValidarFirma(firma).Error?.Codigo);
        }
    }
}
