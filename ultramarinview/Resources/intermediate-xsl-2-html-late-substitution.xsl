<?xml version="1.0" encoding="UTF-8"?>
<!-- Step 2: turns the intermediate XML of step 1 into the HTML page. The two latesubstitution
     elements are replaced with the viewer's CSS and JavaScript after the transformation. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="UTF-8" omit-xml-declaration="yes"/>

  <xsl:template match="/invoice">
    <html>
      <head>
        <meta http-equiv="Content-Type" content="text/html; charset=UTF-8"/>
        <title>Rechnung <xsl:value-of select="number"/></title>
        <style><latesubstitution>xrechnung-viewer.css</latesubstitution></style>
        <script><latesubstitution>xrechnung-viewer.js</latesubstitution></script>
      </head>
      <body>
        <h1>Rechnung <xsl:value-of select="number"/></h1>
        <table class="kopf">
          <tr><th>Rechnungsdatum</th><td><xsl:call-template name="datum"><xsl:with-param name="d" select="issueDate"/></xsl:call-template></td></tr>
          <tr><th>Währung</th><td><xsl:value-of select="currency"/></td></tr>
          <tr><th>Leitweg-ID / Käuferreferenz</th><td><xsl:value-of select="buyerReference"/></td></tr>
        </table>
        <div class="parteien">
          <xsl:apply-templates select="seller"/>
          <xsl:apply-templates select="buyer"/>
        </div>
        <table class="positionen">
          <tr><th>Pos.</th><th>Bezeichnung</th><th>Menge</th><th>Einheit</th><th>Nettopreis</th><th>Betrag</th></tr>
          <xsl:for-each select="line">
            <tr>
              <td><xsl:value-of select="position()"/></td>
              <td><xsl:value-of select="name"/></td>
              <td class="zahl"><xsl:value-of select="quantity"/></td>
              <td><xsl:value-of select="unit"/></td>
              <td class="zahl"><xsl:value-of select="netPrice"/></td>
              <td class="zahl"><xsl:value-of select="amount"/></td>
            </tr>
          </xsl:for-each>
        </table>
        <table class="summen">
          <tr><th>Summe netto</th><td class="zahl"><xsl:value-of select="totals/net"/></td></tr>
          <tr><th>Umsatzsteuer</th><td class="zahl"><xsl:value-of select="totals/vat"/></td></tr>
          <tr><th>Zahlbetrag</th><td class="zahl"><xsl:value-of select="concat(totals/due, ' ', currency)"/></td></tr>
        </table>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="seller | buyer">
    <div class="partei">
      <h2><xsl:choose><xsl:when test="self::seller">Verkäufer</xsl:when><xsl:otherwise>Käufer</xsl:otherwise></xsl:choose></h2>
      <p><xsl:value-of select="name"/><br/><xsl:value-of select="street"/><br/><xsl:value-of select="concat(postcode, ' ', city)"/><br/><xsl:value-of select="country"/></p>
    </div>
  </xsl:template>

  <!-- yyyy-MM-dd becomes dd.MM.yyyy -->
  <xsl:template name="datum">
    <xsl:param name="d"/>
    <xsl:value-of select="concat(substring($d, 9, 2), '.', substring($d, 6, 2), '.', substring($d, 1, 4))"/>
  </xsl:template>
</xsl:stylesheet>
