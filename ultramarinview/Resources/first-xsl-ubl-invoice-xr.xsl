<?xml version="1.0" encoding="UTF-8"?>
<!-- Step 1 for UBL 2.1 invoices: turns an ubl:Invoice into the viewer's intermediate XML. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:ubl="urn:oasis:names:specification:ubl:schema:xsd:Invoice-2"
    xmlns:cac="urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2"
    xmlns:cbc="urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2"
    exclude-result-prefixes="ubl cac cbc">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/">
    <xsl:variable name="inv" select="ubl:Invoice"/>
    <invoice>
      <number><xsl:value-of select="$inv/cbc:ID"/></number>
      <issueDate><xsl:value-of select="$inv/cbc:IssueDate"/></issueDate>
      <currency><xsl:value-of select="$inv/cbc:DocumentCurrencyCode"/></currency>
      <buyerReference><xsl:value-of select="$inv/cbc:BuyerReference"/></buyerReference>
      <seller><xsl:apply-templates select="$inv/cac:AccountingSupplierParty/cac:Party"/></seller>
      <buyer><xsl:apply-templates select="$inv/cac:AccountingCustomerParty/cac:Party"/></buyer>
      <xsl:for-each select="$inv/cac:InvoiceLine">
        <line>
          <name><xsl:value-of select="cac:Item/cbc:Name"/></name>
          <quantity><xsl:value-of select="cbc:InvoicedQuantity"/></quantity>
          <unit><xsl:value-of select="cbc:InvoicedQuantity/@unitCode"/></unit>
          <netPrice><xsl:value-of select="cac:Price/cbc:PriceAmount"/></netPrice>
          <amount><xsl:value-of select="cbc:LineExtensionAmount"/></amount>
        </line>
      </xsl:for-each>
      <totals>
        <net><xsl:value-of select="$inv/cac:LegalMonetaryTotal/cbc:TaxExclusiveAmount"/></net>
        <vat><xsl:value-of select="$inv/cac:TaxTotal/cbc:TaxAmount"/></vat>
        <due><xsl:value-of select="$inv/cac:LegalMonetaryTotal/cbc:PayableAmount"/></due>
      </totals>
    </invoice>
  </xsl:template>

  <xsl:template match="cac:Party">
    <name>
      <xsl:value-of select="cac:PartyName/cbc:Name"/>
      <xsl:if test="not(cac:PartyName/cbc:Name)"><xsl:value-of select="cac:PartyLegalEntity/cbc:RegistrationName"/></xsl:if>
    </name>
    <street><xsl:value-of select="cac:PostalAddress/cbc:StreetName"/></street>
    <postcode><xsl:value-of select="cac:PostalAddress/cbc:PostalZone"/></postcode>
    <city><xsl:value-of select="cac:PostalAddress/cbc:CityName"/></city>
    <country><xsl:value-of select="cac:PostalAddress/cac:Country/cbc:IdentificationCode"/></country>
  </xsl:template>
</xsl:stylesheet>
