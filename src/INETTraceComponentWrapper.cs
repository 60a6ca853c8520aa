/*
 * Declares the contract ComponentWrapper implements for attaching and detaching a control holder
 * and for reaching the saved layout settings, plus an enum of help topic identifiers.
 */
namespace Vector.CANalyzer.Trace
{
    public interface INETTraceComponentWrapper
    {
        void AdviseTraceControlHolder(INativeTraceControlHolder holder);
        void UnadviseTraceControlHolder();
        void UnadviseTraceControl();
        ITraceSerializableSettings SerializableSettings { get; }
    }

    public enum TraceHelpID
    {
        TraceOverview,
        TraceExplorer,

        AnalysisFilterView,
        PredefinedFilterView,

        SearchView,

        ConfigDlgGeneral,
        ConfigDlgColumns,
        ConfigDlgBuffer,
        ConfigDlgView,
        ConfigDlgManageColumnLayouts
    }
}
