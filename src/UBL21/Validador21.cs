/*
 * Validates UBL 2.1 documents in two stages and returns a fresh RespuestaValidacion for each call.
 * Each public method except ValidarGuiaDeRemision hands its type's XSD, namespace and id to
 * ValidarXsdXsl. That method builds a schema set from the shared UBL components plus the main
 * schema, runs ValidarXsd, and calls TransformarXsl for the service-side rules only when no Error
 * was left. Every resulting code then gets its Mensaje from ValidacionRepo.
 */
using MSEntidades.DTO;
using MSRepositorio.Implementacion;
using System.Xml;
using System.Xml.Schema;

namespace MSValidaciones.UBL21
{
    public class Validador21
    {
        private void AgregarSchemas(XmlSchemaSet schema)
        {
            // XmlSchemaSet has no public ReaderSettings, so reflection reaches the non-public
            // property and switches DTD processing to Parse, which lets schema files that carry a
            // DOCTYPE load instead of being refused. If the property is not found, readerSettings
            // is null and the assignment throws.
            var schemaReaderSettingsProperty = schema.GetType().GetProperty("ReaderSettings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty);
            XmlReaderSettings readerSettings = schemaReaderSettingsProperty?.GetValue(schema) as System.Xml.XmlReaderSettings;
            readerSettings.DtdProcessing = DtdProcessing.Parse;

            // Each Add reads and parses its file from disk; ValidarXsdXsl builds a new set for
            // each call, so this happens on every validation.
            schema.Add(Constantes.Xsd21CctsSchemaModuleNamespace, Constantes.Xsd21CctsSchemaModule);
            schema.Add(Constantes.Xsd21CommonAggregateComponentsNamespace, Constantes.Xsd21CommonAggregateComponents);
            schema.Add(Constantes.Xsd21CommonBasicComponentsNamespace, Constantes.Xsd21CommonBasicComponents);
            schema.Add(Constantes.Xsd21CommonExtensionComponentsNamespace, Constantes.Xsd21CommonExtensionComponents);
            schema.Add(Constantes.Xsd21CommonSignatureComponentsNamespace, Constantes.Xsd21CommonSignatureComponents);
            schema.Add(Constantes.Xsd21CoreComponentParametersNamespace, Constantes.Xsd21CoreComponentParameters);
            schema.Add(Constantes.Xsd21ExtensionContentDataTypeNamespace, Constantes.Xsd21ExtensionContentDataType);
            schema.Add(Constantes.Xsd21QualifiedDataTypesNamespace, Constantes.Xsd21QualifiedDataTypes);
            schema.Add(Constantes.Xsd21SignatureAggregateComponentsNamespace, Constantes.Xsd21SignatureAggregateComponents);
            schema.Add(Constantes.Xsd21SignatureBasicComponentsNamespace, Constantes.Xsd21SignatureBasicComponents);
            schema.Add(Constantes.Xsd21UnqualifiedDataTypesNamespace, Constantes.Xsd21UnqualifiedDataTypes);
            schema.Add(Constantes.Xsd21XadEsv132Namespace, Constantes.Xsd21XadEsv132);
            schema.Add(Constantes.Xsd21XadEsv141Namespace, Constantes.Xsd21XadEsv141);
            schema.Add(Constantes.Xsd21XmlSigCoreSchemaNamespace, Constantes.Xsd21XmlSigCoreSchema);
        }

        #region METODO PRIVADO USO GENERAL XSD XSL VALIDACION

        private RespuestaValidacion ValidarXsdXsl(string nombreArchivo, byte[] archivo, string pathXsd, string namespaceXsd, string pathXsl, short idTipoDocumento)
        {
            RespuestaValidacion respuesta = new RespuestaValidacion();

            //Validar XSD-XSL
            XmlSchemaSet schema = new XmlSchemaSet();

            AgregarSchemas(schema);
            // The main document schema joins the shared components in the same set.
            schema.Add(namespaceXsd, pathXsd);

            ValidarXsd validarXsd = new ValidarXsd();
            validarXsd.Validar(archivo, schema, respuesta);

            // A schema error skips the service stage entirely, so Observaciones stays empty and
            // only the XSD error is reported.
            if(respuesta.Error == null)
            {
                TransformarXsl transformarXsl = new TransformarXsl();
                transformarXsl.Transformar(idTipoDocumento, nombreArchivo, archivo, respuesta);
            }

            #region Mensajes
            // Codes are replaced by repository messages; an unknown code returns null from the
            // repository and leaves the message null.
            if(respuesta.Error != null)
            {
                ValidacionRepo repo = new ValidacionRepo();
                ValidacionDTO validation = repo.GetValidacionxCodigo(respuesta.Error.Codigo);
                respuesta.Error.Mensaje = validation?.MensajeRetorno;
            }

            // Each observation gets its own repository object and lookup, so repeated codes are
            // looked up again each time.
            foreach (var item in respuesta.Observaciones)
            {
                ValidacionRepo repo = new ValidacionRepo();
                ValidacionDTO validacion = repo.GetValidacionxCodigo(item.Codigo);
                item.Mensaje = validacion?.MensajeRetorno;
            }
            #endregion

            return respuesta;
        }
        #endregion

        /// <summary>
        /// The public methods differ only in their constants. Factura, Boleta and ServiciosPublicos
        /// share the Invoice schema and pass ids 1, 2 and 5, and id 5 reaches the service with an
        /// empty document code.
        /// </summary>
        public RespuestaValidacion ValidarFactura(string nombreArchivo, byte[] archivo)
        {
            return ValidarXsdXsl(nombreArchivo, archivo, Constantes.Xsd21Factura, Constantes.Xsd21FacturaNamespace, Constantes.Xsl21Factura, Constantes.IdTipoFactura);
        }

        public RespuestaValidacion ValidarBoleta(string nombreArchivo, byte[] archivo)
        {
            return ValidarXsdXsl(nombreArchivo, archivo, Constantes.Xsd21Boleta, Constantes.Xsd21BoletaNamespace, Constantes.Xsl21Boleta, Constantes.IdTipoBoleta);
        }

        public RespuestaValidacion ValidarNotaDeCredito(string nombreArchivo, byte[] archivo)
        {
            return ValidarXsdXsl(nombreArchivo, archivo, Constantes.Xsd21NotaDeCredito, Constantes.Xsd21NotaDeCreditoNamespace, Constantes.Xsl21NotaDeCredito, Constantes.IdTipoNotaDeCredito);
        }

        public RespuestaValidacion ValidarNotaDeDebito(string nombreArchivo, byte[] archivo)
        {
            return ValidarXsdXsl(nombreArchivo, archivo, Constantes.Xsd21NotaDeDebito, Constantes.Xsd21NotaDeDebitoNamespace, Constantes.Xsl21NotaDeDebito, Constantes.IdTipoNotaDeDebito);
        }

        public RespuestaValidacion ValidarServiciosPublicos(string nombreArchivo, byte[] archivo)
        {
            return ValidarXsdXsl(nombreArchivo, archivo, Constantes.Xsd21ServiciosPublicos, Constantes.Xsd21ServiciosPublicosNamespace, Constantes.Xsl21ServiciosPublicos, Constantes.IdTipoServiciosPublicos);
        }

        public RespuestaValidacion ValidarGuiaDeRemision(string nombreArchivo, byte[] archivo)
        {

            // This type goes entirely through Validador21Manual; none of the steps above run for
            // it.
            Validador21Manual validador21Manual = new Validador21Manual();

            return validador21Manual.ValidarGuiaDeRemision(nombreArchivo, archivo);

        }
    }
}
