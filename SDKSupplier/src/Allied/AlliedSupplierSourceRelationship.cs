/*
 * Builds one supplier result from a single Product element of the Allied response. The constructor
 * first resets fields to defaults. It then copies part numbers, manufacturer, description, RoHS
 * state, document links, price breaks and stock from child elements and attributes. SupplierName
 * and SupplierSource are fixed to the Allied name whatever the XML holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using SCH = Melnotro.SCH;

using DXP = Melnotro.DXP;


namespace SDKSupplier.Allied
{
    public class AlliedSupplierSourceRelationship : SCH.SupplierSourceRelationship
    {
        private const string NodeNameQuantity = "Quantity";
        private const string NodeNameAvailability = "Availability";
        private const string NodeNameProductUrl = "ProductUrl";
        private const string NodeNameDatasheetUrl = "DatasheetUrl";
        private const string NodeNamePrice = "Price";
        private const string NodeNameCompliant = "Compliant";
        private const string NodeNameRoHS = "RoHS";
        private const string NodeNameDescription = "Description";
        private const string NodeNameManufacturerPartNumber = "ManufacturerPartNumber";
        private const string NodeNameManufacturer = "Manufacturer";
        private const string NodeNameDistributorPartNumber = "DistributorPartNumber";
        private const string HttpFmt = "http:{0}";
        private const string RoHSCompliantText = "RoHS Compliant";
        private const string SupplierAlliedName = "Allied";
        private const string PictureUrl = @"http://www.alliedelec.com/images/products/Small/{0}.jpg";


        private string filter;

        public AlliedSupplierSourceRelationship(XmlNode xmlNode)
        {
            // Defaults come first: Currency and Category are never read from the XML, and RoHS
            // stays "No" unless compliance is found.
            ResetData();
            // A missing child element makes GetNodeValue return null, which replaces the empty
            // default set just above.
            SupplierPartNumber = GetNodeValue(xmlNode, NodeNameDistributorPartNumber);
            ManufacturerName = GetNodeValue(xmlNode, NodeNameManufacturer);
            ManufacturerPartNumber = GetNodeValue(xmlNode, NodeNameManufacturerPartNumber);
            Description = GetNodeValue(xmlNode, NodeNameDescription);
            // The photo link is derived from the distributor part number, e.g. 70012345 gives
            // .../images/products/Small/70012345.jpg.
            ProductPhotoURL = GetProductPhotoUrl(SupplierPartNumber);

            var rohs = xmlNode[NodeNameRoHS];
            if (rohs != null)
            {
                if (rohs[NodeNameCompliant] != null)
                {
                    XmlAttribute compliant = rohs.Attributes[NodeNameCompliant];
                    if (compliant != null && compliant.Value.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        RoHS = RoHSCompliantText;
                    }
                }
            }

            // The datasheet link is added before the product page link, so their order in
            // SupportingDocuments is fixed.
            SupportingDocuments.Add(GetNodeValue(xmlNode, NodeNameDatasheetUrl));
            SupportingDocuments.Add(GetNodeValue(xmlNode, NodeNameProductUrl));

            // SelectNodes with a bare name matches only the direct Price children of this product.
            var pricingNodes = xmlNode.SelectNodes(NodeNamePrice);
            if (pricingNodes != null)
            {
                foreach (XmlNode node in pricingNodes)
                {
                    if (node.Attributes != null && node.Attributes[NodeNameQuantity] != null)
                    {
                        var price = node.InnerText;
                        if (!string.IsNullOrEmpty(price))
                        {
                            price = ClearPrice(price);
                        }
                        // Convert.ToInt32 throws on a non-numeric Quantity. That aborts the whole
                        // constructor and surfaces as a search error in the handler.
                        var pricingBreaks = Convert.ToInt32(node.Attributes[NodeNameQuantity].Value);
                        // Each break is stored as its quantity and the cleaned price text; a Price
                        // with empty text keeps its empty string.
                        Pricing.Add(new KeyValuePair<int, string>(pricingBreaks, price));
                    }
                }
            }

            var availabilityNodes = xmlNode.SelectNodes(NodeNameAvailability);
            if (availabilityNodes != null)
            {
                foreach (XmlNode node in availabilityNodes)
                {
                    if (node.Attributes != null)
                    {
                        XmlAttribute quantity = node.Attributes[NodeNameQuantity];
                        if (quantity != null)
                        {
                            // QuantityOnHand accumulates over the Availability entries, and each
                            // entry stores the running total. Quantities 5 then 3 give entries 5
                            // and 8 and a final QuantityOnHand of 8.
                            QuantityOnHand += Convert.ToInt32(quantity.Value ?? "0");
                            Availability.Add(new KeyValuePair<string, int>(node.InnerText, QuantityOnHand));
                        }
                    }
                }
            }
        }

        private string ClearPrice(string price)
        {
            // Keeps only digits, commas and periods, so "$1,234.50" becomes "1,234.50"; the text
            // is not converted to a number.
            return price.Select(s => s.ToString()).Where(x => "0123456789,.".Contains(x)).Aggregate(string.Empty, (current, x) => current + x);
        }

        private string GetNodeValue(XmlNode node, string nodeName)
        {
            // The indexer returns the first child element with that name, or null when there is
            // none.
            XmlElement currentNode = node[nodeName];
            if (currentNode == null)
            {
                return null;
            }
            return currentNode.InnerText;
        }

        #region ISupplierSource Members

        public override string SupplierName
        {
            get
            {
                return SupplierAlliedName;
            }
        }

        public override string SupplierSource
        {
            get
            {
                return SupplierAlliedName;
            }
        }

        #endregion

        public void ResetData()
        {
            Currency = "USD";
            SupplierPartNumber = string.Empty;
            ManufacturerName = string.Empty;
            ManufacturerPartNumber = string.Empty;
            Description = string.Empty;
            Category = string.Empty;
            QuantityOnHand = 0;
            filter = string.Empty;
            RoHS = "No";
            ProductPhotoURL = string.Empty;
        }



        private string GetProductPhotoUrl(string partNumber)
        {
            return string.Format(PictureUrl, partNumber);
        }
    }
}
