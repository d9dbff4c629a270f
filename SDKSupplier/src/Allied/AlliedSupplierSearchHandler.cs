/*
 * Queries Allied's global find web service and turns the XML it returns into supplier results.
 * Each search sends one request through GetServerResponce, loads the body into an XmlDocument and
 * takes its Product elements. Each element is wrapped in an AlliedSupplierSourceRelationship, and
 * results and completion are reported to the base handler through its Report methods. Any
 * exception is caught, reported as a search error with its message, and turned into a null return.
 * That includes a failed request, unparsable XML or a bad value inside a product.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

using DXP = Melnotro.DXP;
using SCH = Melnotro.SCH;


namespace SDKSupplier.Allied
{
    public class AlliedSupplierSearchHandler : SCH.SupplierSearchHandler
    {
        /// <summary>
        /// The first placeholder takes the partner id and the second the URL-encoded search term.
        /// </summary>
        private const string AlliedUrl = @"http://www.alliedelec.com/ws/{0}/globalfind.ashx?term={1}";
        private const string AlliedPartnerId = "00000000-0000-0000-0000-000000000000";
        private readonly string sourceName;
        private readonly AlliedPreferences preferences;


        public AlliedSupplierSearchHandler(string supplierName, AlliedPreferences preferences)
            : base(supplierName)
        {
            sourceName = supplierName;
            this.preferences = preferences;
        }


        public override SCH.ISupplierSourceRelationship SearchBySupplierPartNumber(string argSupplierPartNumber, DXP.ITransportSet argSkipOptions,
                                          uint argHandle)
        {
            try
            {
                var result = GetServerResponce(argSupplierPartNumber);
                var xmlDocument = new XmlDocument();
                // With no resolver the document does not fetch any external DTD or entity that the
                // response refers to.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(result);
                XmlNodeList productNodes = xmlDocument.GetElementsByTagName("Product");
                // Only the first Product element is used when the service returns several.
                var isr = productNodes.Count > 0 ? new AlliedSupplierSourceRelationship(productNodes[0]) : null;
                if (productNodes.Count > 0)
                {
                    ReportSearchResult(isr, argHandle);
                }
                else
                {
                    // With no product the method returns here, so ReportSearchCompleted is not
                    // called for this handle.
                    ReportSearchPartNotFound(SupplierName, argSupplierPartNumber, argHandle);
                    return null;
                }
                ReportSearchCompleted(argHandle, true);
                return isr;
            }
            catch (Exception e)
            {
                ReportSearchError(e.Message, argHandle);
                return null;
            }
        }

        public override SCH.ISupplierSearchResults SearchByManufacturerPartNumber(string argManufacturerPartNumber, uint argHandle)
        {
            // Manufacturer part numbers go through the keyword search, asking for at most the
            // first 10 products and passing no filters.
            return SearchByKeyword(argManufacturerPartNumber, 10, 0, null, null, null, argHandle);
        }


        public override SCH.ISupplierSearchResults SearchByKeyword(string argKeywords, int argRecordCount, int argStartRecord,
                                          DXP.ITransportSet argSearchFilters,
                                          object argCategory,
                                          object argParametricFilters,
                                          uint argHandle)
        {
            try
            {
                var result = GetServerResponce(argKeywords);
                var xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(result);

                // получаем все коллекцию продуктов
                XmlNodeList productNodes = xmlDocument.GetElementsByTagName("Product");

                // время начала поиска
                var startFind = (uint)Environment.TickCount;

                // размер выборки
                int productCount = productNodes.Count;

                // если продуктов 0 то выходим
                if (productCount == 0)
                {
                    ReportNoSearchResult(argHandle);
                    return null;
                }

                // количество продуктов которое будет возвращенно
                int sizeArray = argRecordCount;

                // если запрошенное количество element в массиве + shift превышает размер выборки, то корректируем количество, для избежания исключений
                if (argStartRecord + argRecordCount > productCount)
                {
                    sizeArray = productCount - argStartRecord;
                }

                // Statistics carry the total product count and the size of the page returned. For
                // 25 products with argStartRecord 20 and argRecordCount 10, sizeArray becomes 25 -
                // 20 = 5, so 25 and 5 are recorded.
                var statistik = new SCH.SupplierSearchStatistics(SupplierName);
                statistik.SetState_RecordCount(productCount);
                statistik.SetState_SearchResultCount(sizeArray);

                var mresult = new SCH.SupplierSearchResults();
                mresult.SetSearchStatistics(statistik);
                // startFind is taken after the response has been fetched and parsed, and the
                // statistics are reported before any single result.
                ReportSearchStatistics(statistik, startFind, argHandle);

                // Each product is both reported on the handle and collected in the returned
                // results; in the example above i runs from 20 to 24.
                for (int i = argStartRecord; i < sizeArray + argStartRecord; i++)
                {
                    XmlNode node = productNodes[i];
                    var isr = new AlliedSupplierSourceRelationship(node);
                    ReportSearchResult(isr, argHandle);
                    mresult.Add(isr);
                }
                ReportEndSearchByKeyWord(argHandle);
                return mresult;
            }
            catch (Exception e)
            {
                ReportSearchError(e.Message, argHandle);
                return null;
            }
        }

        public override SCH.ISupplierCategoryParameters GetCategoryParameters(SCH.ISupplierCategory argCategory, uint argHandle)
        {
            return null;
        }


        public string GetServerResponce(string keywords)
        {

            // The partner id and the escaped term go into the URL, so a term like "10k resistor"
            // is sent as term=10k%20resistor, and the POST body is empty.
            var httpRequest = (HttpWebRequest)WebRequest.Create(string.Format(AlliedUrl, AlliedPartnerId, Uri.EscapeDataString(keywords)));
            httpRequest.Method = "POST";
            httpRequest.UserAgent = "Melnotro Designer";
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            httpRequest.Accept = "text/html, */*";
            httpRequest.Headers.Add("Accept-Charset", "UTF8");
            httpRequest.Headers.Add("Accept-Encoding", "identity");
            var data = new byte[0];
            using (var stream = httpRequest.GetRequestStream())
                stream.Write(data, 0, data.Length);
            var httpResponse = (HttpWebResponse)httpRequest.GetResponse();
            Stream responseStream = httpResponse.GetResponseStream();
            string resultString = string.Empty;
            if (responseStream != null)
            {
                // When the response has no stream the result stays an empty string, which LoadXml
                // in the callers rejects with an exception.
                using (var reader = new StreamReader(responseStream))
                    resultString = reader.ReadToEnd();
            }

            // A status other than OK or BadRequest raises an exception carrying the status
            // description and body, which the search methods report as an error. A BadRequest body
            // is returned like a successful one.
            if (httpResponse.StatusCode != HttpStatusCode.OK && httpResponse.StatusCode != HttpStatusCode.BadRequest)
            {
                throw new Exception(string.Format("{0}\r\n{1}", httpResponse.StatusDescription, resultString));
            }

            httpResponse.Close();
            return resultString;
        }


    }
}
