<?xml version="1.0" encoding="UTF-8"?>
<!-- Step 1 for UN/CEFACT CII invoices: turns an rsm:CrossIndustryInvoice into the viewer's
     intermediate XML. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:rsm="urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100"
    xmlns:ram="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100"
    xmlns:udt="urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100"
    exclude-result-prefixes="rsm ram udt">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/">
    <xsl:variable name="doc" select="rsm:CrossIndustryInvoice/rsm:ExchangedDocument"/>
    <xsl:variable name="trade" select="rsm:CrossIndustryInvoice/rsm:SupplyChainTradeTransaction"/>
    <xsl:variable name="agreement" select="$trade/ram:ApplicableHeaderTradeAgreement"/>
    <xsl:variable name="settlement" select="$trade/ram:ApplicableHeaderTradeSettlement"/>
    <!-- Format 102 is yyyyMMdd; the intermediate XML holds yyyy-MM-dd as UBL does. -->
    <xsl:variable name="date" select="$doc/ram:IssueDateTime/udt:DateTimeString"/>
    <invoice>
      <number><xsl:value-of select="$doc/ram:ID"/></number>
      <issueDate><xsl:value-of select="concat(substring($date, 1, 4), '-', substring($date, 5, 2), '-', substring($date, 7, 2))"/></issueDate>
      <currency><xsl:value-of select="$settlement/ram:InvoiceCurrencyCode"/></currency>
      <buyerReference><xsl:value-of select="$agreement/ram:BuyerReference"/></buyerReference>
      <seller><xsl:apply-templates select="$agreement/ram:SellerTradeParty"/></seller>
      <buyer><xsl:apply-templates select="$agreement/ram:BuyerTradeParty"/></buyer>
      <xsl:for-each select="$trade/ram:IncludedSupplyChainTradeLineItem">
        <line>
          <name><xsl:value-of select="ram:SpecifiedTradeProduct/ram:Name"/></name>
          <quantity><xsl:value-of select="ram:SpecifiedLineTradeDelivery/ram:BilledQuantity"/></quantity>
          <unit><xsl:value-of select="ram:SpecifiedLineTradeDelivery/ram:BilledQuantity/@unitCode"/></unit>
          <netPrice><xsl:value-of select="ram:SpecifiedLineTradeAgreement/ram:NetProductTradePrice/ram:ChargeAmount"/></netPrice>
          <amount><xsl:value-of select="ram:SpecifiedLineTradeSettlement/ram:SpecifiedTradeSettlementLineMonetarySummation/ram:LineTotalAmount"/></amount>
        </line>
      </xsl:for-each>
      <xsl:variable name="sum" select="$settlement/ram:SpecifiedTradeSettlementHeaderMonetarySummation"/>
      <totals>
        <net><xsl:value-of select="$sum/ram:TaxBasisTotalAmount"/></net>
        <vat><xsl:value-of select="$sum/ram:TaxTotalAmount"/></vat>
        <due><xsl:value-of select="$sum/ram:DuePayableAmount"/></due>
      </totals>
    </invoice>
  </xsl:template>

  <xsl:template match="ram:SellerTradeParty | ram:BuyerTradeParty">
    <name><xsl:value-of select="ram:Name"/></name>
    <street><xsl:value-of select="ram:PostalTradeAddress/ram:LineOne"/></street>
    <postcode><xsl:value-of select="ram:PostalTradeAddress/ram:PostcodeCode"/></postcode>
    <city><xsl:value-of select="ram:PostalTradeAddress/ram:CityName"/></city>
    <country><xsl:value-of select="ram:PostalTradeAddress/ram:CountryID"/></country>
  </xsl:template>
</xsl:stylesheet>
