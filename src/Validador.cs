/*
 * Validates one fixed local XML file against the UBL 2.1 Invoice schema and its shared component
 * schemas, which are loaded from paths relative to the working directory rather than through
 * Constantes. Every schema problem goes to the console through EventoValidacion, and Validar
 * returns true whatever was reported.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace MSValidaciones
{
    public class Validador
    {
        public bool Validar()
        {
            var schemaSet = new XmlSchemaSet();
            // Reflection on the non-public ReaderSettings turns on DTD parsing for the schema
            // files, as in Validador21.AgregarSchemas; the assignment throws if the property is
            // not found.
            var schemaReaderSettingsProperty = schemaSet.GetType().GetProperty("ReaderSettings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty);
            XmlReaderSettings readerSettings = schemaReaderSettingsProperty?.GetValue(schemaSet) as System.Xml.XmlReaderSettings;
            readerSettings.DtdProcessing = DtdProcessing.Parse;

            schemaSet.Add("urn:un:unece:uncefact:data:specification:CoreComponentTypeSchemaModule:2", @"UBL21/XSD/common/CCTS_CCT_SchemaModule-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2", @"UBL21/XSD/common/UBL-CommonAggregateComponents-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2", @"UBL21/XSD/common/UBL-CommonBasicComponents-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2", @"UBL21/XSD/common/UBL-CommonExtensionComponents-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:CommonSignatureComponents-2", @"UBL21/XSD/common/UBL-CommonSignatureComponents-2.1.xsd");
            schemaSet.Add("urn:un:unece:uncefact:documentation:2", @"UBL21/XSD/common/UBL-CoreComponentParameters-2.1.xsd");
            // This is the second file under the CommonExtensionComponents namespace, and the set
            // keeps both.
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2", @"UBL21/XSD/common/UBL-ExtensionContentDataType-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:QualifiedDataTypes-2", @"UBL21/XSD/common/UBL-QualifiedDataTypes-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:SignatureAggregateComponents-2", @"UBL21/XSD/common/UBL-SignatureAggregateComponents-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:SignatureBasicComponents-2", @"UBL21/XSD/common/UBL-SignatureBasicComponents-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:UnqualifiedDataTypes-2", @"UBL21/XSD/common/UBL-UnqualifiedDataTypes-2.1.xsd");
            schemaSet.Add("http://uri.etsi.org/01903/v1.3.2#", @"UBL21/XSD/common/UBL-XAdESv132-2.1.xsd");
            schemaSet.Add("http://uri.etsi.org/01903/v1.4.1#", @"UBL21/XSD/common/UBL-XAdESv141-2.1.xsd");
            schemaSet.Add("http://www.w3.org/2000/09/xmldsig#", @"UBL21/XSD/common/UBL-xmldsig-core-schema-2.1.xsd");
            schemaSet.Add("urn:oasis:names:specification:ubl:schema:xsd:Invoice-2", @"UBL21/XSD/maindoc/UBL-Invoice-2.1.xsd");

            using XmlReader lector = XmlReader.Create("B003-00000499-17430-XML.xml");
            XDocument doc = XDocument.Load(lector);

            // Because a handler is supplied, Validate reports errors and warnings through it
            // instead of throwing, so validation continues past the first problem.
            doc.Validate(schemaSet, EventoValidacion);

            return true;
        }

        /// <summary>
        /// Writes the sender and then the message on one console line; severity is not shown, so
        /// warnings and errors look alike.
        /// </summary>
        private static void EventoValidacion(object sender, ValidationEventArgs e)
        {
            Console.Write(sender);
            Console.Write(": ");
            Console.WriteLine(e.Message);
        }
    }
}
