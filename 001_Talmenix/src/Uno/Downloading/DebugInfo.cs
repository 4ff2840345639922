/*
 * Plain debug records for downloads: a start/length range, extended by a current position and
 * overflow flag, or by a time and action.
 */
using System;

namespace Talmenix.Uno.Downloading {
    public class DebugBaseInfo {
        public long startPos;
        public long length;
    }
    public class DebugSectionInfo : DebugBaseInfo {
        public long curPos;
        public bool overflowed;
    }
    public class DebugActionInfo : DebugBaseInfo {
        public DateTime  time;
        public SectionDebugFlag action;
    }
}
