// Stand-in for the 1D engine's diagnostics: collects errors and warnings and hands them on as messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// One error or warning: its code and its text.
    /// </summary>
    public class DiagnosticItemID
    {
        public DiagnosticItemID(string id, string message)
        {
            ID = id;
            Message = message;
        }

        public string ID { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// A collection of errors and warnings, with nested collections.
    /// </summary>
    public class Diagnostics
    {
        /// <summary>
        /// Errors of this collection.
        /// </summary>
        public List<DiagnosticItemID> Errors { get; } = new List<DiagnosticItemID>();

        /// <summary>
        /// Warnings of this collection.
        /// </summary>
        public List<DiagnosticItemID> Warnings { get; } = new List<DiagnosticItemID>();

        /// <summary>
        /// Nested collections, counted by the recursive members.
        /// </summary>
        public List<Diagnostics> Children { get; } = new List<Diagnostics>();

        public void Error(string id, string message)
        {
            Errors.Add(new DiagnosticItemID(id, message));
        }


        public void Warning(string id, string message)
        {
            Warnings.Add(new DiagnosticItemID(id, message));
        }

        public void Warning(DiagnosticItemID item)
        {
            Warnings.Add(item);
        }

        /// <summary>
        /// Number of errors here and in all nested collections.
        /// </summary>
        public int ErrorCountRecursive
        {
            get
            {
                int count = Errors.Count;
                foreach (Diagnostics child in Children)
                {
                    count += child.ErrorCountRecursive;
                }
                return count;
            }
        }
    }

    /// <summary>
    /// Hands every issue of a diagnostics collection on through <see cref="MessageEvent"/>.
    /// </summary>
    public class DiagnosticsHandler
    {
        public enum MessageType
        {
            Error,
            Warning,
            Info
        }

        public delegate void MessageHandler(MessageType messageType, string message);

        public event MessageHandler MessageEvent;

        /// <summary>
        /// Raises <see cref="MessageEvent"/> for each error and warning, nested collections included.
        /// </summary>
        public void WriteAllIssuesRecursive(Diagnostics diagnostics)
        {
            foreach (DiagnosticItemID error in diagnostics.Errors)
            {
                MessageEvent?.Invoke(MessageType.Error, error.Message);
            }
            foreach (DiagnosticItemID warning in diagnostics.Warnings)
            {
                MessageEvent?.Invoke(MessageType.Warning, warning.Message);
            }
            foreach (Diagnostics child in diagnostics.Children)
            {
                WriteAllIssuesRecursive(child);
            }
        }

        /// <summary>
        /// No message is ever skipped here, so there is nothing to summarize.
        /// </summary>
        public void WriteSkippedMessagesSummary()
        {
        }
    }

    /// <summary>
    /// A value with its EUM item, written as text in diagnostics messages.
    /// </summary>
    public class DiagnosticsValue
    {
        private readonly double _value;

        public DiagnosticsValue(double value, eumItem item)
        {
            _value = value;
        }

        public override string ToString()
        {
            return _value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// An error raised by the engine.
    /// </summary>
    public class Mike1DException : Exception
    {
        public Mike1DException(string message) : base(message)
        {
        }
    }
}
