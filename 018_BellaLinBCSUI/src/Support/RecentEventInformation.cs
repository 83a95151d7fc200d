using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure.Models;
using System.Runtime.CompilerServices;


namespace BellaLin.BCS.UI.Support
{
    /// <summary>
    /// Defines the <see cref="RecentEventInformation" />.
    /// </summary>
    internal class RecentEventInformation
    {
        /// <summary>
        /// The EventGuid.
        /// </summary>
        public string EventGuid;

        /// <summary>
        /// The EventName.
        /// </summary>
        public string EventName;

        /// <summary>
        /// The EventDate.
        /// </summary>
        public DateTime EventDate;

        /// <summary>
        /// The DateOpened.
        /// </summary>
        public DateTime DateOpened;

        /// <summary>
        /// The FullFileName.
        /// </summary>
        public string FullFileName;

        /// <summary>
        /// The DataConnectorUsed.
        /// </summary>
        public bool DataConnectorUsed;





        /// <summary>
        /// Initializes a new instance of the <see cref="RecentEventInformation"/> class.
        /// </summary>
        /// <param name="eventGuid">The eventGuid<see cref="string"/>.</param>
        /// <param name="eventName">The eventName<see cref="string"/>.</param>
        /// <param name="fullFileName">The fullFileName<see cref="string"/>.</param>
        /// <param name="eventDate">The eventDate<see cref="DateTime"/>.</param>
        /// <param name="dateOpened">The dateOpened<see cref="DateTime"/>.</param>
        /// <param name="dataConnectorUsed">The dataConnectorUsed<see cref="bool"/>.</param>
        public RecentEventInformation(string eventGuid, string eventName, string fullFileName, DateTime eventDate, DateTime dateOpened, bool dataConnectorUsed)
        {
            // Values are stored exactly as given; nothing is checked for null or for the separator
            // character.
            EventGuid = eventGuid;
            EventName = eventName;
            FullFileName = fullFileName;
            EventDate = eventDate;
            DateOpened = dateOpened;
            DataConnectorUsed = dataConnectorUsed;
        }

        /// <summary>
        /// The ToSeparatedString.
        /// </summary>
        /// <param name="separator">The separator<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string ToSeparatedString(string separator)
        {
            // Field order is guid, name, file name, event ticks, opened ticks, flag, and whatever
            // reads the string back has to split it in that same order. Dates are written as Ticks
            // so they do not depend on culture. The flag is written as "True" or "False". A name
            // or path that contains the separator would shift every field after it.
            string[] elements = new[]
{           EventGuid,
            EventName,
            FullFileName,
            EventDate.Ticks.ToString(),
            DateOpened.Ticks.ToString(),
            DataConnectorUsed.ToString()
        };

            return string.Join(separator, elements);
        }

        /// <summary>
        /// The ToSessionModel.
        /// </summary>
        /// <returns>The <see cref="SessionModel"/>.</returns>
        public SessionModel ToSessionModel()
        {
            // The file name is dropped when a data connector was used, because such an event is
            // not opened from a local file.
            return new SessionModel
            {
                EventGuid = EventGuid,
                Name = EventName,
                EventName = EventName,
                EventDate = EventDate,
                FullFilename = DataConnectorUsed ? "" : FullFileName,
            };
        }

    }
}
