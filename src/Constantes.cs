/*
 * Builds, once per process, the file paths, XML namespaces, error code and numeric document ids
 * that the validators share. Paths grow by concatenation from the RutaOse setting, through the
 * commons root, into one XSL folder and one XSD folder per UBL version, so each field depends on
 * those declared above it. Every document type gets an XSL path, a main XSD path, that schema's
 * target namespace and a short id. Validador21 pairs each XSD with its namespace in an
 * XmlSchemaSet, and TransformarXsl turns some ids into the code it sends to the validation
 * service.
 */
using System.Configuration;

namespace MSValidaciones
{
    /// <summary>
    /// Paths, namespaces and type ids for validation; every path is built by plain concatenation
    /// from RutaOse, so that setting must end with a slash (/).
    /// </summary>
    public class Constantes
    {
        #region UBL 2.0
        /// <summary>
        /// Read once at type initialization. A missing key gives null, which concatenation treats
        /// as empty, so every derived path becomes relative to the current directory; PathSaxonJar,
        /// for example, is then just Saxon/saxon9he.jar. Reassigning this field later changes none
        /// of the derived fields, because they have already been computed.
        /// </summary>
        public static string RutaOse = ConfigurationManager.AppSettings["RutaOse"];
        #endregion

        #region UBL 2.1
        /// <summary>
        /// Placed directly before java.exe in TransformarAntiguo, so it needs a trailing separator
        /// too; when the setting is absent, the command is just java.exe.
        /// </summary>
        public static string RutaJava = ConfigurationManager.AppSettings["RutaJava"];
        /// <summary>
        /// Static initializers run in textual order, so RutaOse is already set at this point;
        /// moving a derived field above one it reads would let it see null and silently lose that
        /// prefix.
        /// </summary>
        public static string PathSaxonJar = RutaOse + @"Saxon/saxon9he.jar";
        public static string PathOutputTemporal = RutaOse + @"XmlUbl/";
        /// <summary>
        /// Saxon's -o target in TransformarAntiguo; every call writes this same file, replacing the
        /// previous result.
        /// </summary>
        public static string ArchivoOutputTemporal = PathOutputTemporal + "output.xml";
        /// <summary>
        /// Root for all XSL and XSD resources; the four roots below each add a version folder under
        /// xsl/validation or xsd.
        /// </summary>
        public static string PathSunatValidacionCommons = RutaOse + @"sunat_archivos/sfs/VALI/commons/";
        /// <summary>
        /// The 1.X stylesheets serve the UBL 2.0 types and the 2.X stylesheets serve the UBL 2.1
        /// types, matching the 20 and 21 in the field names.
        /// </summary>
        public static string PathXsl20 = PathSunatValidacionCommons + @"xsl/validation/1.X/";
        public static string PathXsl21 = PathSunatValidacionCommons + @"xsl/validation/2.X/";
        /// <summary>
        /// Stylesheet parameter name; TransformarAntiguo passes it on the Saxon command line as
        /// name=value, with the XML file name as the value.
        /// </summary>
        public static string ParametroSaxonNombreArchivo = "nombreArchivoEnviado";
        public static string PathXsd20 = PathSunatValidacionCommons + @"xsd/2.0/";
        public static string PathXsd21 = PathSunatValidacionCommons + @"xsd/2.1/";

        #region XSD-2.1-BASE
        /// <summary>
        /// Shared UBL 2.1 component schemas, each paired with the namespace field that has the same
        /// name plus Namespace. Validador21.AgregarSchemas adds 14 of these 15 pairs to each schema
        /// set before the document's own XSD.
        /// </summary>
        public static string Xsd21CctsSchemaModule = PathXsd21 + @"common/CCTS_CCT_SchemaModule-2.1.xsd";
        public static string Xsd21CommonAggregateComponents = PathXsd21 + @"common/UBL-CommonAggregateComponents-2.1.xsd";
        public static string Xsd21CommonBasicComponents = PathXsd21 + @"common/UBL-CommonBasicComponents-2.1.xsd";
        public static string Xsd21CommonExtensionComponents = PathXsd21 + @"common/UBL-CommonExtensionComponents-2.1.xsd";
        public static string Xsd21CommonSignatureComponents = PathXsd21 + @"common/UBL-CommonSignatureComponents-2.1.xsd";
        public static string Xsd21CoreComponentParameters = PathXsd21 + @"common/UBL-CoreComponentParameters-2.1.xsd";
        public static string Xsd21ExtensionContentDataType = PathXsd21 + @"common/UBL-ExtensionContentDataType-2.1.xsd";
        public static string Xsd21SunatAggregateComponents = PathXsd21 + @"common/UBLPE-SunatAggregateComponents-1.1.xsd";
        public static string Xsd21QualifiedDataTypes = PathXsd21 + @"common/UBL-QualifiedDataTypes-2.1.xsd";
        public static string Xsd21SignatureAggregateComponents = PathXsd21 + @"common/UBL-SignatureAggregateComponents-2.1.xsd";
        public static string Xsd21SignatureBasicComponents = PathXsd21 + @"common/UBL-SignatureBasicComponents-2.1.xsd";
        public static string Xsd21UnqualifiedDataTypes = PathXsd21 + @"common/UBL-UnqualifiedDataTypes-2.1.xsd";
        public static string Xsd21XadEsv132 = PathXsd21 + @"common/UBL-XAdESv132-2.1.xsd";
        public static string Xsd21XadEsv141 = PathXsd21 + @"common/UBL-XAdESv141-2.1.xsd";
        public static string Xsd21XmlSigCoreSchema = PathXsd21 + @"common/UBL-xmldsig-core-schema-2.1.xsd";
        #endregion

        #region XSD-2.1-BASE-NAMESPACES
        /// <summary>
        /// XmlSchemaSet.Add checks each value against the targetNamespace declared in its paired
        /// file, so a schema file and its namespace field must change together.
        /// </summary>
        public static string Xsd21CctsSchemaModuleNamespace = "urn:un:unece:uncefact:data:specification:CoreComponentTypeSchemaModule:2";
        public static string Xsd21CommonAggregateComponentsNamespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2";
        public static string Xsd21CommonBasicComponentsNamespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";
        public static string Xsd21CommonExtensionComponentsNamespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2";
        public static string Xsd21CommonSignatureComponentsNamespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonSignatureComponents-2";
        public static string Xsd21CoreComponentParametersNamespace = "urn:un:unece:uncefact:documentation:2";
        /// <summary>
        /// Equal to the CommonExtensionComponents namespace, so two files load under one namespace,
        /// which an XmlSchemaSet accepts.
        /// </summary>
        public static string Xsd21ExtensionContentDataTypeNamespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2";
        public static string Xsd21SunatAggregateComponentsNamespace = "urn:sunat:names:specification:ubl:peru:schema:xsd:SunatAggregateComponents-1";
        public static string Xsd21QualifiedDataTypesNamespace = "urn:oasis:names:specification:ubl:schema:xsd:QualifiedDataTypes-2";
        public static string Xsd21SignatureAggregateComponentsNamespace = "urn:oasis:names:specification:ubl:schema:xsd:SignatureAggregateComponents-2";
        public static string Xsd21SignatureBasicComponentsNamespace = "urn:oasis:names:specification:ubl:schema:xsd:SignatureBasicComponents-2";
        public static string Xsd21UnqualifiedDataTypesNamespace = "urn:oasis:names:specification:ubl:schema:xsd:UnqualifiedDataTypes-2";
        public static string Xsd21XadEsv132Namespace = "http://uri.etsi.org/01903/v1.3.2#";
        public static string Xsd21XadEsv141Namespace = "http://uri.etsi.org/01903/v1.4.1#";
        public static string Xsd21XmlSigCoreSchemaNamespace = "http://www.w3.org/2000/09/xmldsig#";
        #endregion

        #region XSD-2.1-BASE-CODIGOS-ERROR
        /// <summary>
        /// The one code ValidarXsd assigns to every schema violation; Validador21 then looks up its
        /// message in the repository like any other code.
        /// </summary>
        public static string CodigoErrorXsd = "0306";
        #endregion

        #region XSL-2.1-FACTURAS
        public static string Xsl21Factura = PathXsl21 + "ValidaExprRegFactura-2.0.1.xsl";
        /// <summary>
        /// UBL 2.1 main schemas sit under maindoc/, while the UBL 2.0 ones further down sit under
        /// main/.
        /// </summary>
        public static string Xsd21Factura = PathXsd21 + @"maindoc/" + "UBL-Invoice-2.1.xsd";
        public static string Xsd21FacturaNamespace = "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2";

        /// <summary>
        /// Ids run from 1 to 11, one per type and all distinct. TransformarXsl gives a document
        /// code only to ids 1 to 4 and sends every other id with an empty code.
        /// </summary>
        public static short IdTipoFactura = 1;
        #endregion

        #region XSL-2.1-BOLETAS
        public static string Xsl21Boleta = PathXsl21 + "ValidaExprRegBoleta-2.0.1.xsl";
        /// <summary>
        /// Boleta reuses the Invoice schema and namespace; only its XSL and id differ from
        /// Factura's.
        /// </summary>
        public static string Xsd21Boleta = PathXsd21 + @"maindoc/" + "UBL-Invoice-2.1.xsd";
        public static string Xsd21BoletaNamespace = "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2";

        public static short IdTipoBoleta = 2;
        #endregion

        #region XSL-2.1-NOTA-CREDITO
        public static string Xsl21NotaDeCredito = PathXsl21 + "ValidaExprRegNC-2.0.1.xsl";
        public static string Xsd21NotaDeCredito = PathXsd21 + @"maindoc/" + "UBL-CreditNote-2.1.xsd";
        public static string Xsd21NotaDeCreditoNamespace = "urn:oasis:names:specification:ubl:schema:xsd:CreditNote-2";

        public static short IdTipoNotaDeCredito = 3;
        #endregion

        #region XSL-2.1-NOTA-DEBITO
        public static string Xsl21NotaDeDebito = PathXsl21 + "ValidaExprRegND-2.0.1.xsl";
        public static string Xsd21NotaDeDebito = PathXsd21 + @"maindoc/" + "UBL-DebitNote-2.1.xsd";
        public static string Xsd21NotaDeDebitoNamespace = "urn:oasis:names:specification:ubl:schema:xsd:DebitNote-2";

        public static short IdTipoNotaDeDebito = 4;
        #endregion

        #region XSL-2.1-SERVICIOS-PUBLICOS
        public static string Xsl21ServiciosPublicos = PathXsl21 + "ValidaExprRegServicioPublico-2.0.1.xsl";
        /// <summary>
        /// A third type on the Invoice schema, told apart from Factura and Boleta only by its XSL
        /// and id.
        /// </summary>
        public static string Xsd21ServiciosPublicos = PathXsd21 + @"maindoc/" + "UBL-Invoice-2.1.xsd";
        public static string Xsd21ServiciosPublicosNamespace = "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2";

        public static short IdTipoServiciosPublicos = 5;
        #endregion

        #region XSL-2.0-RESUMEN-DIARIO
        /// <summary>
        /// The UBL 2.0 types start here: their stylesheets come from the 1.X folder and their
        /// schemas from xsd/2.0/main/.
        /// </summary>
        public static string Xsl20ResumenDiario = PathXsl20 + "ValidaExprRegSummary-1.1.0.xsl";
        public static string Xsd20ResumenDiario = PathXsd20 + @"main/" + "UBLPE-SummaryDocuments-1.0.xsd";
        public static string Xsd20ResumenDiarioNamespace = "urn:sunat:names:specification:ubl:peru:schema:xsd:SummaryDocuments-1";

        public static short IdTipoResumenDiario = 6;
        #endregion

        #region XSL-2.0-COMUNICACION-DE-BAJA
        public static string Xsl20ComunicacionDeBaja = PathXsl20 + "ValidaExprRegSummaryVoided-1.0.1.xsl";
        /// <summary>
        /// Same voided-documents schema and namespace as ComunicacionDeReversion further down; the
        /// two types differ only by XSL and id.
        /// </summary>
        public static string Xsd20ComunicacionDeBaja = PathXsd20 + @"main/" + "UBLPE-VoidedDocuments-1.0.xsd";
        public static string Xsd20ComunicacionDeBajaNamespace = "urn:sunat:names:specification:ubl:peru:schema:xsd:VoidedDocuments-1";

        public static short IdTipoComunicacionDeBaja = 7;
        #endregion

        #region XSL-2.0-PERCEPCION
        public static string Xsl20Percepcion = PathXsl20 + "ValidaExprRegPercepcion-1.0.1.xsl";
        public static string Xsd20Percepcion = PathXsd20 + @"main/" + "UBLPE-Perception-1.0.xsd";
        public static string Xsd20PercepcionNamespace = "urn:sunat:names:specification:ubl:peru:schema:xsd:Perception-1";

        public static short IdTipoPercepcion = 8;
        #endregion

        #region XSL-2.0-RETENCION
        public static string Xsl20Retencion = PathXsl20 + "ValidaExprRegRetencion-1.0.2.xsl";
        public static string Xsd20Retencion = PathXsd20 + @"main/" + "UBLPE-Retention-1.0.xsd";
        public static string Xsd20RetencionNamespace = "urn:sunat:names:specification:ubl:peru:schema:xsd:Retention-1";

        public static short IdTipoRetencion = 9;
        #endregion

        #region XSL-2.0-COMUNICACION-DE-REVERSION
        public static string Xsl20ComunicacionDeReversion = PathXsl20 + "ValidaExprRegOtrosVoided-1.0.1.xsl";
        public static string Xsd20ComunicacionDeReversion = PathXsd20 + @"main/" + "UBLPE-VoidedDocuments-1.0.xsd";
        public static string Xsd20ComunicacionDeReversionNamespace = "urn:sunat:names:specification:ubl:peru:schema:xsd:VoidedDocuments-1";

        public static short IdTipoComunicacionDeReversion = 10;
        #endregion

        #region XSL-2.1-GUIA-DE-REMISION
        /// <summary>
        /// This last type goes back to the UBL 2.1 folders; Validador21 hands it to
        /// Validador21Manual instead of its shared schema path.
        /// </summary>
        public static string Xsl21GuiaDeRemision = PathXsl21 + "ValidaExprRegGuiaRemitente-2.0.1.xsl";
        public static string Xsd21GuiaDeRemision = PathXsd21 + @"maindoc/" + "UBL-DespatchAdvice-2.1.xsd";
        public static string Xsd21GuiaDeRemisionNamespace = "urn:oasis:names:specification:ubl:schema:xsd:DespatchAdvice-2";

        public static short IdTipoGuiaDeRemision = 11;
        #endregion
        #endregion
    }
}
