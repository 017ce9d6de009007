<?xml version="1.0" encoding="UTF-8"?>
<!-- Reglas de prueba para TransformarXsl.TransformarAntiguo: escribe dos lineas de cabecera y luego
     los mensajes que corresponden al nombre de archivo recibido. -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:cbc="urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2">
  <xsl:param name="nombreArchivoEnviado"/>
  <xsl:template match="/">
    <xsl:message>Validando <xsl:value-of select="$nombreArchivoEnviado"/></xsl:message>
    <xsl:message>Reglas de prueba</xsl:message>
    <xsl:choose>
      <xsl:when test="contains($nombreArchivoEnviado, 'observado')">
        <xsl:message>code 4186: nota <xsl:value-of select="*/cbc:Note"/></xsl:message>
        <xsl:message>code 4187: nombre del tipo de orden</xsl:message>
      </xsl:when>
      <xsl:when test="contains($nombreArchivoEnviado, 'rechazado')">
        <xsl:message>errorCode: 2111 sin version <xsl:value-of select="*/cbc:ID"/></xsl:message>
        <xsl:message>code 4186: nota</xsl:message>
      </xsl:when>
      <xsl:otherwise>
        <xsl:message>Fallo sin codigo</xsl:message>
      </xsl:otherwise>
    </xsl:choose>
    <resultado/>
  </xsl:template>
</xsl:stylesheet>
