/*
 * Defines the trace window layout state that SerializationStore saves: splitter positions and
 * expanded flags, the active explorer view, the search type and the filter tab.
 */
namespace Vector.CANalyzer.Trace
{
    public interface ITraceSerializableSettings
    {
        int VerticalSplitterPos { get; set;}
        bool VerticalSplitterExpanded { get; set;}
        int HorizontalSplitterPos { get; set;}
        bool HorizontalSplitterExpanded { get; set; }
        TraceExplorerContent ActiveExplorerView { get; set;}
        SearchType ActiveSearchType { get; set; }
        int ActiveFilterTab { get; set; }
    }

    public enum TraceExplorerContent
    {
        AnalysisFilterView,
        PredefinedFilterView,
        DetailView,
        DifferenceView,
        StatisticView,
        SearchView,
    }

    /// <summary>
    /// The saved integer value is checked on load; numbers that match no member here are ignored.
    /// </summary>
    public enum SearchType
    {
        TextSearch,
        ConditionSearch,
        PatternSearch,
        ContextSearch
    }
}
