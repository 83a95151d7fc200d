/*
 * Reads scored board results and works out which source sections feed each combined section, and
 * also builds Select and Insert SQL text from field metadata. Results for a scoring group are
 * fetched by section and an optional board filter, reduced to the newest non-erased entry per
 * table and per pair, and can be linked to the other results of the same section, round and board.
 * A section counts as combined when it has a table numbered above MinimumCombiTableNumber. Each
 * combined section is matched to a north-south and an east-west source section through the pair
 * numbers its seatings share with the other sections. Insert values are bound as Dapper parameters
 * named after the entity properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using BellaLin.Bridge;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
    {
        /// <summary>
        /// Returns the current results for each section mapped to the scoring group, optionally
        /// limited to the given boards; a group with no mapped sections gives an empty list without
        /// running a query.
        /// </summary>
        protected List<ReceivedData> GetReceivedDataForScoringGroup(DbConnection connection, int scoringGroup, bool includeComparableResults, IEnumerable<int>? boardNumbers = null)
        {
            boardNumbers = boardNumbers ?? new List<int>();
            var sectionsToLookFor = GetScoringGroupMapping(connection).SafeGet(scoringGroup) ?? new List<int>();
            if (!sectionsToLookFor.Any()) { return new List<ReceivedData>(); }

            var query = ReceivedData.SelectAllQuery;
            // Section and board numbers are ints, so they are written straight into the SQL text
            // as In lists; for example, sections 1 and 3 give "[Section] In (1,3)".
            var filterQuery = $"[Section] In ({string.Join(",", sectionsToLookFor.Select(s => s.ToString()))}) ";
            query += $"Where {filterQuery} ";

            // An empty or null board list adds no board filter, so all boards of those sections
            // are returned.
            if (boardNumbers.Any())
            {
                var boardQuery = $"Board In ({string.Join(",", boardNumbers.Select(b => b.ToString()))}) ";
                query += $"And {boardQuery} ";
            }

            // The first grouping keeps the highest-ID row, the latest entry, for each section,
            // round, table and board; if that entry is erased, the slot drops out even when older
            // rows were not erased. The later groupings keep one highest-ID row per board for each
            // NS pair and then for each EW pair, so a pair scored at two tables on one board
            // leaves a single result.
            var latestResults = ExecuteQuery<ReceivedData>(connection, query)
                .GroupBy(r => new { r.Section, r.Round, r.Table, r.Board })
                .Select(g => g                        
                        .MaxBy(e => e.ID))
                .Where(e => !e.Erased)
                .OrderBy(e => e.Section)
                .ThenBy(e => e.Board)
                .ThenBy(e => e.Round)
                .ThenBy(e => e.Table)
                .Where(r => !r.Erased)
                .GroupBy(r => new { r.Section, r.Board, r.PairNS })
                .Select(el => el.MaxBy(e => e.ID))
                .GroupBy(r => new {r.Section, r.Board, r.PairEW})
                .Select(el => el.MaxBy(e => e.ID));

            var result = latestResults.ToList();
            // Comparable results are attached to the same objects that are returned.
            if (includeComparableResults)
            {
                AddComparableResults(connection, result);
            }
            return result;
        }

        /// <summary>
        /// Sets each result's ComparableResults to every passed result with the same section, round
        /// and board, the result itself included; two tables that played board 5 in round 2 of
        /// section 1 each get a two-item list. Only the results passed in are considered, so a
        /// board filter also narrows these lists.
        /// </summary>
        protected void AddComparableResults(DbConnection connection, IEnumerable<ReceivedData> singleResults)
        {
            var tablesPerGroup = GetComparableTables(connection);
            var groupedResults = singleResults.GroupBy(r => (r.Board,r.Section)).ToList();
            foreach (var resultGroup in groupedResults)
            {
                foreach (var result in resultGroup)
                {
                    result.ComparableResults = resultGroup.Where(r => r.Section == result.Section && r.Round == result.Round && r.Board == result.Board).ToList();
                }
            }
        }

        /// <summary>
        /// Maps each (section, table) pair to its Group value from Tables; ToDictionary throws if
        /// one section and table appear with two different groups.
        /// </summary>
        protected Dictionary<(int Section, int Table), int> GetComparableTables(DbConnection connection)
        {
            var tableQuery = "SELECT [Section],[Table],[Group] FROM Tables " +
                             "GROUP BY [Group],[Section],[Table]";
            var compTables = connection.Query<(int,int,int)>(tableQuery).ToList();
            return compTables.ToDictionary(el => (el.Item1, el.Item2), el => el.Item3);
        }

        /// <summary>
        /// Each tuple names a combined section and its NS and EW source sections, resolved from the
        /// pair numbers in seatings.
        /// </summary>
        protected List<(int CombiSection, int NorthSouthSourceSection, int EastWestSourceSection)> DetermineCombiSections(DbConnection connection)
        {
            return DetermineCombiSectionsByPairs(connection);
        }

        /// <summary>
        /// Finds sources by player numbers: the numbers seated in a combined section are looked up
        /// in all non-combined sections, and a side's source is set only when exactly one section
        /// holds them; otherwise it stays 0.
        /// </summary>
        private List<(int, int, int)> DetermineCombiSectionsByPlayerNumbers(DbConnection connection)
        {            
            var combiSectionIds = GetCombiSections(connection);
            var allCombiSectionsString = string.Join<int>(",", combiSectionIds);
            var combiSections = new List<(int, int, int)>();
            foreach (var combiSectionId in combiSectionIds)
            {
                var selectNicQuery = "SELECT Number,Direction FROM PlayerNumbers ";
                selectNicQuery += $"WHERE(" +
                                 $"[Section] = {combiSectionId}) " +
                                 $"AND ([Number] <> '') AND([Number] IS NOT NULL) ";
                var allNics = connection.Query<(string, string)>(selectNicQuery).ToList();
                // Each number is wrapped in single quotes with embedded quotes doubled so it can
                // sit in an SQL In list; for example, AB'1 becomes 'AB''1'.
                allNics = allNics.Select(pic => ("'" + pic.Item1?.Replace("'", "''") + "'", pic.Item2)).ToList();
                // If any combined section has no player numbers, the method returns the single
                // tuple (0, 0, 0) and drops the tuples already built for earlier sections.
                if (!allNics.Any()) { return new List<(int, int, int)> { (0, 0, 0) }; }

                // Direction is compared as a string, so N and S rows feed the NS list and E and W
                // rows feed the EW list.
                var theNSNumbers = string.Join(",", allNics.Where(pnic => pnic.Item2 == 'N'.ToString() || pnic.Item2 == 'S'.ToString()).Select(pnic => pnic.Item1));
                var theSectionQuery = "SELECT DISTINCT [Section] FROM PlayerNumbers " +
                                      $" WHERE([Section] NOT IN({allCombiSectionsString})) " +
                                      $"AND([Number] <> '') AND([Number] IS NOT NULL) ";
                var theSectionNSQueryFilter = $"And [Number] In ({theNSNumbers}) ";
                var theSectionNSQuery = theSectionQuery + theSectionNSQueryFilter;
                var theSectionNS = 0;
                
                var theSectionIdsNS = ExecuteQuery<int>(connection, theSectionNSQuery).ToList();
                // Zero or several matching sections leave the source at 0.
                if ( theSectionIdsNS.Count == 1)
                {
                    theSectionNS = theSectionIdsNS.Single();
                }

                var theEWNumbers = string.Join(",", allNics.Where(pnic => pnic.Item2 == 'E'.ToString() || pnic.Item2 == 'W'.ToString()).Select(pnic => pnic.Item1));
                var theSectionEWQuery = theSectionQuery;
                var theSectionEWQueryFilter = $"And [Number] in ({theEWNumbers}) ";
                theSectionEWQuery += theSectionEWQueryFilter;
                var theSectionEW = 0;


                var theSectionIdsEW = ExecuteQuery<int>(connection, theSectionEWQuery).ToList();
                if (theSectionIdsEW.Count == 1)
                {
                    theSectionEW = theSectionIdsEW.Single();
                }

                combiSections.Add((combiSectionId, theSectionNS, theSectionEW));
            }
            return combiSections;
        }
        /// <summary>
        /// For each combined section, collects its nonzero NS and EW pair numbers from seatings and
        /// lists the non-combined sections whose seatings use any of them. PickNsSource and
        /// PickEwSource then choose one section each, and the combined section is listed only when
        /// both picks succeed.
        /// </summary>
        protected List<(int, int, int)> DetermineCombiSectionsByPairs(DbConnection connection)
        {
            var combiSectionIds = GetCombiSections(connection);
            if (combiSectionIds.Count == 0) { return new List<(int, int, int)>(); }

            var allSections = GetSessionEntities(connection)
                .SelectMany(ses => ses.Sections)
                .ToList();
            // Seatings are loaded once per section and reused for every candidate check;
            // ToDictionary throws if two sessions list the same section ID.
            var roundsBySection = allSections.ToDictionary( s => s.ID, s => GetSeatingsForSection(connection, s.ID));
            // Combined sections are ordered by letter with ordinal comparison, and only the first
            // one counts as the lower combi, which the pickers use when there are two combined
            // sections.
            var allSectionsOrdered = allSections
                .Where(e => combiSectionIds.Contains(e.ID))
                .OrderBy(s => s.Letter, StringComparer.Ordinal)
                .ToList();

            var sectionCount = allSectionsOrdered.Count;

            var combiSections = new List<(int, int, int)>();
            for (var i = 0; i < sectionCount; i++)
            {
                var combi = allSectionsOrdered[i];
                var isLowerCombi = (i == 0);

                if (roundsBySection.TryGetValue(combi.ID, out var roundsOfCombi))
                {
                    // Zero is dropped so that a zero pair number in a candidate's seatings never
                    // counts as a shared pair.
                    var nsPairs = roundsOfCombi.Select(r => r.NSPair).Where(p => p != 0).Distinct().ToList();
                    var ewPairs = roundsOfCombi.Select(r => r.EWPair).Where(p => p != 0).Distinct().ToList();

                    // Candidate sources are all non-combined sections sharing at least one NS pair
                    // number. Ascending letter order is
                    // what the index picks below depend on.
                    var potentialNSSectionsAscending = allSections
                        .Where(x => !combiSectionIds.Contains(x.ID)
                                    && roundsBySection.TryGetValue(x.ID, out var sectionRounds)
                                    && sectionRounds != null
                                    && sectionRounds.Any(r => nsPairs.Contains(r.NSPair)))
                        .OrderBy(x => x.Letter, StringComparer.Ordinal).ToList();
                    var potentialEWSectionsAscending = allSections
                        .Where(x => !combiSectionIds.Contains(x.ID)
                                    && roundsBySection.TryGetValue(x.ID, out var sectionRounds)
                                    && sectionRounds != null
                                    && sectionRounds.Any(r => ewPairs.Contains(r.EWPair)))
                        .OrderBy(x => x.Letter, StringComparer.Ordinal).ToList();

                    // NS and EW candidates come from separate lists, so their counts can differ.
                    var secNSEntity = PickNsSource(potentialNSSectionsAscending, sectionCount, isLowerCombi);
                    var secEWEntity = PickEwSource(potentialEWSectionsAscending, sectionCount, isLowerCombi);
                    if (secNSEntity is not null && secEWEntity is not null)
                    {
                        combiSections.Add((combi.ID, secNSEntity.ID, secEWEntity.ID));
                    }
                }
            }

            return combiSections;
        }

        /// <summary>
        /// Picks by position in the ascending list: one or two candidates give the first, three
        /// give the middle one, and four or more give index n-2 when there is one combi. With two
        /// combis the upper one gets n-2 and the lower n-4, so candidates A, B, C, D give the lower
        /// combi A and the upper C. Three or more combis with four or more candidates return null,
        /// and that combined section is skipped.
        /// </summary>
        private static Section? PickNsSource(IReadOnlyList<Section> eligibleAscending, int combiCount, bool isLowerCombi)
        {
            var n = eligibleAscending.Count;
            if (n == 0) return null;
            if (n == 1) return eligibleAscending[0];
            if (n == 2) return eligibleAscending[0];
            if (n == 3) return eligibleAscending[n - 2];
            if (combiCount == 1) return eligibleAscending[n - 2];
            if (combiCount == 2)
            {
                if (!isLowerCombi) return eligibleAscending[n - 2];
                return eligibleAscending[n - 4];
            }
            return null;
        }

        /// <summary>
        /// Mirrors PickNsSource one slot later: two or three candidates give the last, and four or
        /// more give the last when there is one combi. With two combis the upper gets n-1 and the
        /// lower n-3, so with A, B, C, D the lower combi gets B and the upper D, and each combi is
        /// paired with adjacent sections.
        /// </summary>
        private static Section? PickEwSource(IReadOnlyList<Section> eligibleAscending, int combiCount, bool isLowerCombi)
        {
            var n = eligibleAscending.Count;
            if (n == 0) return null;
            if (n == 1) return eligibleAscending[0];
            if (n == 2) return eligibleAscending[n - 1];
            if (n == 3) return eligibleAscending[n - 1];
            if (combiCount == 1) return eligibleAscending[n - 1];
            if (combiCount == 2)
            {
                if (!isLowerCombi) return eligibleAscending[n - 1];
                return eligibleAscending[n - 3];
            }
            return null;
        }

        /// <summary>
        /// A section counts as combined when any of its tables is numbered above
        /// MinimumCombiTableNumber; DISTINCT returns each section once.
        /// </summary>
        protected List<int> GetCombiSections(DbConnection connection)
        {
            var combiSectionsQuery = $"SELECT DISTINCT [Section] FROM Tables ";
            combiSectionsQuery += $"WHERE([Table] > {MinimumCombiTableNumber}) ";
            return ExecuteQuery<int>(connection, combiSectionsQuery).ToList();
        }
        /// <summary>
        /// Drops the cached hand evaluations, hand records, seatings and tables by setting each
        /// field to null.
        /// </summary>
        private void ClearCachedData()
        {
            _objectHandEvaluations = null;
            _objectHandrecords = null;
            _seatings = null;
            _tables = null;
        }
        /// <summary>
        /// Brackets each database field name and strips the trailing comma; fields ID and Name with
        /// class Foo give "Select [ID],[Name] From Foo".
        /// </summary>
        private static string SelectAllQuery(string className, List<DbFieldsInformation> fieldNamesList)
        {
            var query = "Select ";
            foreach (var dbFields in fieldNamesList)
            {
                query += "[" + dbFields.DatabaseFieldName + "],";
            }
            query = query.RemoveLastCharacter();
            query += " From " + className;
            return query;
        }
        private static string InsertQuery(string tableName, IEnumerable<DbFieldsInformation> fieldNamesList)
        {
            var fieldNames = fieldNamesList.Select(element => element.DatabaseFieldName).ToList();
            var fields = AllFields(fieldNames);

            var parameters = fieldNamesList.Select(element => element.PropertyName).ToList();
            var fieldParameters = AllParameters(parameters);

            return $"Insert into {tableName} ({fields})" +
            $" Values({fieldParameters})";
        }
        private static string AllFields(IEnumerable<string> fieldNamesList)
        {
            return FieldsString(fieldNamesList, "[", "]");
        }
        private static string AllParameters(IEnumerable<string> fieldNamesList)
        {
            return FieldsString(fieldNamesList, "@", "");
        }
        /// <summary>
        /// Wraps each name in before and after, then joins the results with commas by removing the
        /// final comma; names A and B with "[" and "]" give "[A],[B]".
        /// </summary>
        private static string FieldsString(IEnumerable<string> fieldNamesList, string before = "", string after = "") //maak en property or databasefield name in query
        {
            var names = "";
            foreach (var fieldName in fieldNamesList.ToList())
            {
                names += before + fieldName + after + ",";
            }
            names = names.RemoveLastCharacter();
            return names;
        }
    }
}
