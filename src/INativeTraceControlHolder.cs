/*
 * Provides the control that ComponentWrapper.Control fetches and caches.
 */
namespace Vector.CANalyzer.Trace
{
    public interface INativeTraceControlHolder
    {
        System.Windows.Forms.Control TraceControl { get; }
    }
}
