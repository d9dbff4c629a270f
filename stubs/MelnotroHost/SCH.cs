// Stand-in for the CAD host SDK's Melnotro.SCH supplier types, which only the host program has: the
// host's calls on a supplier run its overrides, and a search handler's reports go to a listener.
using System;
using System.Collections.Generic;
using Melnotro.DXP;

namespace Melnotro.SCH
{
    public abstract class Supplier
    {
        private readonly string sourceName;

        protected Supplier(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public string SourceName() => sourceName;

        public SupplierSearchHandler GetSearchHandler() => CreateSupplierSearchHandler();
        public string GetSearchUrl(string partNumber) => DoGetSearchUrl(partNumber);
        public IOptionsPage GetOptionsPage() => GetOptionsPageImpl();
        public void SetState_Options(string value) => SetState_OptionsImpl(value);

        protected abstract SupplierSearchHandler CreateSupplierSearchHandler();
        protected abstract string DoGetSearchUrl(string argPartNumber);

        protected virtual IOptionsPage GetOptionsPageImpl()
        {
            return null;
        }

        protected virtual void SetState_OptionsImpl(string argValue)
        {
        }
    }

    /// <summary>
    /// Each Report* call goes to the host's Listener: what was reported, the search handle and the values.
    /// </summary>
    public abstract class SupplierSearchHandler
    {
        protected SupplierSearchHandler(string supplierName)
        {
            SupplierName = supplierName;
        }

        public string SupplierName { get; }
        public Action<string, uint, object[]> Listener { get; set; }

        public abstract ISupplierSourceRelationship SearchBySupplierPartNumber(string argSupplierPartNumber, ITransportSet argSkipOptions, uint argHandle);
        public abstract ISupplierSearchResults SearchByManufacturerPartNumber(string argManufacturerPartNumber, uint argHandle);
        public abstract ISupplierSearchResults SearchByKeyword(string argKeywords, int argRecordCount, int argStartRecord, ITransportSet argSearchFilters,
                                                               object argCategory, object argParametricFilters, uint argHandle);
        public abstract ISupplierCategoryParameters GetCategoryParameters(ISupplierCategory argCategory, uint argHandle);

        private void Report(string report, uint handle, params object[] values)
        {
            Listener?.Invoke(report, handle, values);
        }

        protected void ReportSearchResult(ISupplierSourceRelationship result, uint handle) => Report("SearchResult", handle, result);
        protected void ReportSearchStatistics(SupplierSearchStatistics statistics, uint startTime, uint handle) =>
            Report("SearchStatistics", handle, statistics, (uint)Environment.TickCount - startTime);
        protected void ReportSearchPartNotFound(string supplierName, string partNumber, uint handle) => Report("SearchPartNotFound", handle, supplierName, partNumber);
        protected void ReportNoSearchResult(uint handle) => Report("NoSearchResult", handle);
        protected void ReportSearchError(string message, uint handle) => Report("SearchError", handle, message);
        protected void ReportSearchCompleted(uint handle, bool success) => Report("SearchCompleted", handle, success);
        protected void ReportEndSearchByKeyWord(uint handle) => Report("EndSearchByKeyWord", handle);
    }

    public interface ISupplierSourceRelationship
    {
        string SupplierName { get; }
        string SupplierPartNumber { get; }
        string ManufacturerName { get; }
        string ManufacturerPartNumber { get; }
        string Description { get; }
        string ProductPhotoURL { get; }
        string RoHS { get; }
        string Currency { get; }
        List<string> SupportingDocuments { get; }
        List<KeyValuePair<int, string>> Pricing { get; }
        List<KeyValuePair<string, int>> Availability { get; }
    }

    public abstract class SupplierSourceRelationship : ISupplierSourceRelationship
    {
        public abstract string SupplierName { get; }
        public abstract string SupplierSource { get; }
        public string SupplierPartNumber { get; set; }
        public string ManufacturerName { get; set; }
        public string ManufacturerPartNumber { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string ProductPhotoURL { get; set; }
        public string RoHS { get; set; }
        public string Currency { get; set; }
        public int QuantityOnHand { get; set; }
        public List<string> SupportingDocuments { get; } = new List<string>();
        public List<KeyValuePair<int, string>> Pricing { get; } = new List<KeyValuePair<int, string>>();
        public List<KeyValuePair<string, int>> Availability { get; } = new List<KeyValuePair<string, int>>();
    }

    public class SupplierSearchStatistics
    {
        public SupplierSearchStatistics(string supplierName)
        {
            SupplierName = supplierName;
        }

        public string SupplierName { get; }
        public int RecordCount { get; private set; }
        public int SearchResultCount { get; private set; }

        public void SetState_RecordCount(int value) => RecordCount = value;
        public void SetState_SearchResultCount(int value) => SearchResultCount = value;
    }

    public interface ISupplierSearchResults : IReadOnlyList<ISupplierSourceRelationship>
    {
        SupplierSearchStatistics SearchStatistics { get; }
    }

    public class SupplierSearchResults : List<ISupplierSourceRelationship>, ISupplierSearchResults
    {
        public SupplierSearchStatistics SearchStatistics { get; private set; }

        public void SetSearchStatistics(SupplierSearchStatistics statistics) => SearchStatistics = statistics;
    }

    public interface ISupplierCategory
    {
    }

    public interface ISupplierCategoryParameters
    {
    }
}
