/*
 * Checks a despatch advice XML, and separately the parts of an XML signature, against a fixed
 * order of rules, turning each failed rule into a Validacion code. A failed hard rule sets
 * respuesta.Error and returns at once, so at most one error is reported per call. Note and
 * order-type-name problems are instead added to Observaciones, and checking goes on.
 * ValidarGuiaDeRemision parses raw bytes and checks the document's ID against the series and
 * number taken from the file name. ValidarFirma takes an already parsed signature and looks only
 * at its first reference and first transform.
 */
using System.Text.RegularExpressions;
using System.Linq;
using System;
using SignatureType = MSValidaciones.UBL21.Estandar.Firma.SignatureType;

namespace MSValidaciones.UBL21
{
    public class Validador21Manual
    {
        /// <summary>
        /// Builds every error and observation for both methods; Linea is always "0", so no result
        /// points to a position in the XML.
        /// </summary>
        private Validacion CrearError(string codigo)
        {
            return new Validacion
            {
                Codigo = codigo,
                Linea = "0"
            };
        }
        /// <summary>
        /// Any exception from parsing or from splitting the file name propagates to the caller,
        /// because nothing here catches it; the rule checks start only after both succeed.
        /// </summary>
        public RespuestaValidacion ValidarGuiaDeRemision(string nombreArchivo, byte[] archivo)
        {
            RespuestaValidacion respuesta = new RespuestaValidacion();
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Estandar.DespatchAdviceType));
            // With DTD processing prohibited, a document that has a DOCTYPE throws instead of
            // being read, and a null resolver keeps the reader from loading any outside resource.
            System.Xml.XmlReaderSettings configuracionLector = new System.Xml.XmlReaderSettings
            {
                DtdProcessing = System.Xml.DtdProcessing.Prohibit,
                XmlResolver = null
            };
            Estandar.DespatchAdviceType guiaRemision;
            // The reader is disposed as soon as deserialization ends; everything after this works
            // only on the object graph.
            using (System.Xml.XmlReader lector = System.Xml.XmlReader.Create(new System.IO.MemoryStream(archivo), configuracionLector))
            {
                guiaRemision = (Estandar.DespatchAdviceType)serializer.Deserialize(lector);
            }
            // File name is split at the first dot, then on hyphens. For "RUC-TT-SERIE-NUMERO.xml"
            // this gives four parts, taken in order as RUC, type, series and number. A name with
            // fewer than four hyphen-separated parts throws here, before any rule is checked.
            string[] nombreSeparado = nombreArchivo.Split('.')[0].Split('-');
            string rucArchivo = nombreSeparado[0];
            string tipoDocumentoArchivo = nombreSeparado[1];
            string serieArchivo = nombreSeparado[2];
            string correlativoArchivo = nombreSeparado[3];
            //1) ublVersionId DEBE ser "2.1"
            if (string.IsNullOrEmpty(guiaRemision.UBLVersionID?.Value))
            {
                // A missing or empty version gets its own code, separate from the code for a
                // present but wrong value below.
                respuesta.Error = CrearError("2111");
                return respuesta;
            }
            // Exact string comparison, so values such as "2.10" or " 2.1" fail.
            if (guiaRemision.UBLVersionID.Value != "2.1")
            {
                respuesta.Error = CrearError("2110");
                return respuesta;
            }
            //2) customizationId DEBE ser "2.0"
            if (string.IsNullOrEmpty(guiaRemision.CustomizationID?.Value))
            {
                respuesta.Error = CrearError("2113");
                return respuesta;
            }
            if (guiaRemision.CustomizationID.Value != "2.0")
            {
                respuesta.Error = CrearError("2112");
                return respuesta;
            }
            //3) serieCorrelativo debe contener almenos 4 caracteres y la serie no debe 0 
            if (!Regex.Match(guiaRemision.ID.Value, "^[T][A-Z0-9]{3}-[0-9]{1,8}$").Success)
            {
                // For example "T001-123" matches; "F001-123" fails on the leading T, and
                // "T001-123456789" fails because the number has nine digits.
                respuesta.Error = CrearError("1001");
                return respuesta;
            }
            //4) La serie de serieCorrelativo DEBE coincidir con la serie del nombre de archivo
            if (!string.Equals(guiaRemision.ID.Value.Split('-')[0], serieArchivo))
            {
                // The pattern above allows only one hyphen, so Split('-') yields exactly two
                // parts. The series is compared ordinally and case-sensitively with the third part
                // of the file name.
                respuesta.Error = CrearError("1035");
                return respuesta;
            }
            //5) La serieCorrelativo DEBE coincidir con la del nombre de archivo
            if (!string.Equals(guiaRemision.ID.Value.Split('-')[1], correlativoArchivo))
            {
                // The number is compared as text, so "123" in the ID and "0123" in the file name
                // do not match.
                respuesta.Error = CrearError("1036");
                return respuesta;
            }
            if (string.IsNullOrEmpty(guiaRemision.DespatchAdviceTypeCode?.Value))
            {
                // A missing code and a code other than "09" are reported with different codes.
                respuesta.Error = CrearError("1050");
                return respuesta;
            }
            if (guiaRemision.DespatchAdviceTypeCode.Value != "09")
            {
                respuesta.Error = CrearError("1051");
                return respuesta;
            }
            foreach (var item in guiaRemision.Note)
            {
                if (string.IsNullOrEmpty(item.Value) || item.Value.Contains('\n') || item.Value.Length > 250)
                {
                    // Each bad note adds its own 4186 entry, so three bad notes give three
                    // observations, and checking does not stop.
                    respuesta.Observaciones.Add(CrearError("4186"));
                }
            }
            // The order reference is optional; without it there are no more rules to check.
            if (guiaRemision.OrderReference == null)
            {
                return respuesta;
            }
            // Since at most one reference is allowed, every later check reads only index 0.
            if (guiaRemision.OrderReference.Length > 1)
            {
                respuesta.Error = CrearError("2753");
                return respuesta;
            }
            // The ID passes if it matches either the same T-series pattern used for the document
            // ID or the EG01 series. For example "EG01-55" passes, but "EG02-55" fails both
            // patterns.
            if (!Regex.Match(guiaRemision.OrderReference[0].ID.Value, "^[T][A-Z0-9]{3}-[0-9]{1,8}$").Success &&
                !Regex.Match(guiaRemision.OrderReference[0].ID.Value, "^(EG01)-[0-9]{1,8}$").Success)
            {
                respuesta.Error = CrearError("1055");
                return respuesta;
            }
            if (string.IsNullOrEmpty(guiaRemision.OrderReference[0].OrderTypeCode?.Value))
            {
                // Code 1056 is for a missing or empty type code, and 2755 below is for a value
                // other than "09".
                respuesta.Error = CrearError("1056");
                return respuesta;
            }
            if (guiaRemision.OrderReference[0].OrderTypeCode.Value != "09")
            {
                respuesta.Error = CrearError("2755");
                return respuesta;
            }
            if (!string.IsNullOrEmpty(guiaRemision.OrderReference[0].OrderTypeCode.name))
            {
                // The name attribute is optional. When it is present, a newline or more than 50
                // characters adds observation 4187 without stopping.
                if (guiaRemision.OrderReference[0].OrderTypeCode.name.Contains('\n') || guiaRemision.OrderReference[0].OrderTypeCode.name.Length > 50)
                {
                    respuesta.Observaciones.Add(CrearError("4187"));
                }
            }
            // Error stays unset here, so the caller sees only the observations gathered along the
            // way.
            return respuesta;
        }
        /// <summary>
        /// Each Id or Algorithm string is limited to 3000 characters. The first check that fails
        /// decides the single error code returned.
        /// </summary>
        public RespuestaValidacion ValidarFirma(SignatureType signature)
        {
            RespuestaValidacion respuesta = new RespuestaValidacion();
            if (signature == null)
            {
                respuesta.Error = CrearError("2085");
                return respuesta;
            }
            // A null Id passes, because the lifted comparison null > 3000 evaluates to false.
            if (signature.Id?.Length > 3000)
            {
                respuesta.Error = CrearError("2084");
                return respuesta;
            }
            if (signature.SignedInfo.CanonicalizationMethod == null)
            {
                respuesta.Error = CrearError("2087");
                return respuesta;
            }
            if (signature.SignedInfo.CanonicalizationMethod.Algorithm.Length > 3000)
            {
                respuesta.Error = CrearError("2086");
                return respuesta;
            }
            if (signature.SignedInfo.SignatureMethod == null)
            {
                respuesta.Error = CrearError("2089");
                return respuesta;
            }
            if (signature.SignedInfo.SignatureMethod.Algorithm.Length > 3000)
            {
                respuesta.Error = CrearError("2088");
                return respuesta;
            }
            if (signature.SignedInfo.Reference == null || signature.SignedInfo.Reference.Length < 1)
            {
                // A null array and an empty array give the same code. Only Reference[0] is
                // examined after this, so any further references are not checked.
                respuesta.Error = CrearError("2091");
                return respuesta;
            }
            if (string.IsNullOrEmpty(signature.SignedInfo.Reference[0].URI))
            {
                respuesta.Error = CrearError("2090");
                return respuesta;
            }
            if (signature.SignedInfo.Reference[0].Transforms == null || signature.SignedInfo.Reference[0].Transforms.Length < 1)
            {
                respuesta.Error = CrearError("2093");
                return respuesta;
            }
            if (signature.SignedInfo.Reference[0].Transforms[0].Algorithm.Length > 3000)
            {
                respuesta.Error = CrearError("2092");
                return respuesta;
            }
            if (signature.SignedInfo.Reference[0].DigestMethod == null)
            {
                respuesta.Error = CrearError("2095");
                return respuesta;
            }
            if (signature.SignedInfo.Reference[0].DigestMethod.Algorithm.Length > 3000)
            {
                respuesta.Error = CrearError("2094");
                return respuesta;
            }
            if (signature.SignedInfo.Reference[0].DigestValue == null)
            {
                // Only the presence of the digest is checked; its value is not compared against
                // anything here.
                respuesta.Error = CrearError("2097");
                return respuesta;
            }
            if (signature.SignatureValue == null)
            {
                // Only the presence of the signature value is tested; this method does no
                // cryptographic check.
                respuesta.Error = CrearError("2099");
                return respuesta;
            }
            // Reaching this point with Error unset means every structural check passed.
            return respuesta;
        }
    }
}
