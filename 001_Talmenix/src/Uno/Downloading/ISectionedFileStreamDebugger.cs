namespace Talmenix.Uno.Downloading {
    /// <summary>
    /// Kind of access a DebugActionInfo records.
    /// </summary>
    public enum SectionDebugFlag {
        Read,
        Write
    }

    /// <summary>
    /// Watches a SectionedFileStream: told its stream when attached (null when detached) and
    /// every read and write made on it.
    /// </summary>
    public interface ISectionedFileStreamDebugger {
        void SetTarget(SectionedFileStream target);
        void OnAction(DebugActionInfo actionInfo);
    }
}
