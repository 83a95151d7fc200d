/*
 * Base result for app-server calls: a success flag, a list of error texts and an optional
 * exception. ConvertResult reduces it to a flag and one message, numbering the errors with
 * SerializeError and logging them when a logger is given.
 */
using BellaLin.Framework.Net5.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BellaLin.BCS.App.Results
{
    public class CommunicationResult
    {
        #region Fields

        private bool _success;
        private List<string> _errors;

        #endregion Fields

        #region Constructors

        public CommunicationResult()
        {
            _errors = new List<string>();
        }

        #endregion Constructors

        #region Propertie
        public virtual bool Success
        {
            get => _success;
            set => _success = value;
        }

        public List<string> Errors
        {
            get => _errors;
            set => _errors = value;
        }

        #endregion Propertie

        #region Functions

        /// <summary>
        /// A success returns an empty message even when errors are present.
        /// </summary>
        public virtual (bool Success, string ErrorMessage) ConvertResult( ILoggingService logger= null)
        {
            if( Success )
                return (true, ""   );

            var errMessage = SerializeError(Errors);
            logger?.Error(errMessage);

            return (false, errMessage);
        }

        public bool HasException => Exception != null;

        public Exception Exception { get; set; }

        /// <summary>
        /// Numbers the errors from 1 and ends every line, the last included, with
        /// Environment.NewLine. For example, errors "a" and "b" give "1. a", a newline, "2. b" and
        /// a newline, while an empty list gives a single newline.
        /// </summary>
        public static string SerializeError(IEnumerable<string> errors )
        {
            var text = errors.Select( (description, index)=>$"{index + 1}. {description}" );
            return string.Join(Environment.NewLine, text )+ Environment.NewLine;
        }

        #endregion Functions
    }
}
