using System.Diagnostics;

namespace CABWorkItemVisualizations.Trace
{
    /// <summary>
    /// The trace sources that the visualizer hands to the work items, commands, topics and states it
    /// shows.
    /// </summary>
    public static class CABTraceSources
    {
        public static TraceSource tsEvent = new TraceSource("CABEvent");
        public static TraceSource tsWorkItem = new TraceSource("CABWorkItem");
        public static TraceSource tsCommand = new TraceSource("CABCommand");
        public static TraceSource tsState = new TraceSource("CABState");
    }
}
