/*
 * Serves hand records from scoring groups already held in memory, looking them up by section
 * letter and board number, and never returns null.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.BCS.UI.Viewmodels;


namespace BellaLin.BCS.UI.Support
{
    public class MemoryHandrecordReader : IGetHandrecord
    {
        private readonly List<ObservableScoringGroup> _observablescoringGroups;

        public MemoryHandrecordReader(List<ObservableScoringGroup> observablescoringGroups)
        {
            _observablescoringGroups = observablescoringGroups;
        }

        public BridgeHandrecord GetHandrecord(string sectionLetter, int boardNumber)
        {
            // Takes only the first group that has a section with this letter; if no group matches,
            // or that group lacks the board, an empty new BridgeHandrecord is returned.
            ObservableScoringGroup? osg = _observablescoringGroups
               .Where(osg => osg.Sections.Any(sec => sec.Letter == sectionLetter))
               .FirstOrDefault();

            if (osg is null)
            {
                return new();
            }

            return osg.Handrecords.Where(hr => hr.BoardNumber == boardNumber).FirstOrDefault() ?? new();
        }
    }
}
