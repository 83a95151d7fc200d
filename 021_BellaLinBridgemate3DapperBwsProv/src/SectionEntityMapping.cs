/*
 * Holds one flat record per section with its session GUID, ID, letter, scoring group number,
 * winners type, scoring type and missing pair, and answers lookups over that list. Records come
 * either from walking sessions and their sections or from a ready-made sequence, and no member
 * here changes them after construction.
 */
using System.Collections.Generic;
using System.Linq;

using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    internal class SectionEntityMapping
    {
        private readonly List<(string GUID, int ID, string Letter, short ScoringGroupNumber, WinnersType Winners, Section.BwsScoringTypes ScoringType, int MissingPair)> _mappings;

        public SectionEntityMapping(IEnumerable<Session> sessions)
        {
            _mappings = new List<(string GUID, int ID, string Letter, short OffsetInGroup, WinnersType Winners, Section.BwsScoringTypes ScoringType, int MissingPair)>();

            foreach (var session in sessions)
            {
                foreach (var section in session.Sections)
                {
                    // The group number is what section.GetGroupNumberFromTables returns for 1,
                    // narrowed to short; Winners is cast to WinnersType.
                    _mappings.Add((session.GUID, (int)section.ID, section.Letter, (short)section.GetGroupNumberFromTables(1), (WinnersType)section.Winners, section.ScoringType, section.MissingPair));
                }
            }
        }

        /// <summary>
        /// The tuple element names here and in the field differ, but the conversion is positional,
        /// so the fourth element is read as ScoringGroupNumber.
        /// </summary>
        public SectionEntityMapping(IEnumerable<(string GUID, int ID, string Letter, short offsetInGroup, WinnersType Winners, Section.BwsScoringTypes ScoringType, int MissingPair)> mappings)
        {
            _mappings = mappings.ToList();
        }

        public Dictionary<int, (string Letter, int MissingPair)> GetSectionIdToLetterMappingWithMissingPair()
        {
            // ToDictionary throws ArgumentException if two records share an ID, such as the same
            // section ID in two sessions; the same holds for the other dictionary builders keyed
            // by ID or letter.
            return _mappings.ToDictionary(map => map.ID, map => (map.Letter, map.MissingPair));
        }

        public (string GUID, int ID, string Letter, short ScoringGroupNumber, WinnersType Winners, Section.BwsScoringTypes ScoringType, int MissingPair) GetMappingBySectionId(int sectionId)
        {
            // Returns the default tuple, with a null GUID and letter and ID 0, when no section
            // matches, and throws InvalidOperationException when more than one does.
            return _mappings.SingleOrDefault(map => map.ID == sectionId);
        }

        public IEnumerable<(string GUID, int ID, string Letter, short ScoringGroupNumber, WinnersType Winners, Section.BwsScoringTypes ScoringType, int MissingPair)> GetMappingByScoringGroupNumber(short scoringGroupNumber)
        {
            // Filtered lazily; an empty sequence means no section falls in that group.
            return _mappings.Where(map => map.ScoringGroupNumber == scoringGroupNumber);
        }

        public (string GUID, int ID, string Letter, short ScoringGroupNumber, WinnersType Winners, Section.BwsScoringTypes ScoringType, int MissingPair) GetMappingBySectionLetters(string sectionLetters)
        {
            return _mappings.SingleOrDefault(map => map.Letter == sectionLetters);
        }

        public List<string> GetSessionGuids() => _mappings.Select(map => map.GUID).Distinct().ToList();
        /// <summary>
        /// IDs are not deduplicated, unlike the session GUIDs above.
        /// </summary>
        public List<int> GetSectionIds() => _mappings.Select(map => map.ID).ToList();

        public Dictionary<int, string> GetSectionNumberToSectionLettersDictionary()
        {
            return _mappings.ToDictionary(map => map.ID, map => map.Letter);
        }

        public Dictionary<string, int> GetSectionLettersToSectionNumberDictionary()
        {
            return _mappings.ToDictionary(map => map.Letter, map => map.ID);

        }

        public IEnumerable<(string GUID, int ID, string Letter, short ScoringGroupNumber, WinnersType Winners, Section.BwsScoringTypes ScoringType, int MissingPair)>
            GetMappingsForScoringType(Section.BwsScoringTypes scoringType)
        {
            return _mappings.Where(map => map.ScoringType == scoringType);
        }
    }
}
