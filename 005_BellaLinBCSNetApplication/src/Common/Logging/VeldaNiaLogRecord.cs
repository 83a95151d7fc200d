/*
 * One log entry, holding its source, category, level, timestamp and text, plus an Id for storage.
 */
using System;
using System.Diagnostics;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Common.Logging
{
    public class VeldaNiaLogRecord
    {
        [DebuggerStepThrough]
        public VeldaNiaLogRecord()
        { }

        [DebuggerStepThrough]
        public VeldaNiaLogRecord(B3I_Source source, LogCategory category, string desription, DateTime? dateTime = null, LogLevel level = LogLevel.IMPORTANT)
        {
            Source = source;
            Category = category;
            DateTime = dateTime ?? DateTime.Now;
            Description = desription;
            Level = level;
        }

        /// <summary>
        /// Neither constructor sets Id, so it stays 0 until it is assigned.
        /// </summary>
        public int Id { get; set; }
        public B3I_Source Source { get; set; }
        public LogLevel Level { get; set; }
        public LogCategory Category { get; set; }
        public DateTime DateTime { get; set; }
        public string? Description { get; set; }
    }
}
