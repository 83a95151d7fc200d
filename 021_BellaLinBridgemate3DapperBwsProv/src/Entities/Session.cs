/*
 * Represents a session and its sections, and builds the parameterised insert for the Session table
 * using the same field-list and anonymous-object pattern as the section and round entities. Two
 * sessions are equal by GUID when both have one, and otherwise by ID. CloneWithSections copies the
 * session with section copies that have no tables or players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities;
public class Session : IEquatable<Session>
{
    public static string InsertQuery() => $"Insert into [Session] ({AllFields()}) Values({AllParameters()})";

    private static string AllFields() => FieldsString("[", "]");
    private static string AllParameters() => FieldsString("@", "");

    private static string FieldsString(string before = "", string after = "")
    {
        var list = FieldNamesList().ToList();
        return string.Join(",", list.Surround(before, after));
    }

    private static IEnumerable<string> FieldNamesList() =>
    [
        "ID",
        "GUID",
        "Date",
        "Time",
        "EWReturnHome",
        "PairsMoveAcrossField",
        "ShowInApp",
        "Name"
    ];

    public object PersistableObject() => new {ID, GUID, Date, Time, EWReturnHome, PairsMoveAcrossField, ShowInApp, Name};

    public Session()
    {
        Sections = [];
    }

    public short ID { get; set; }
    public string Name { get; set; }
    public int Status { get; set; }
    public bool ShowInApp { get; set; }
    public string GUID
    {
        get { return _guid; }
        set { _guid = value; }
    }

    public DateTime Date { get; set; }
    public DateTime Time { get; set; }
    public bool PairsMoveAcrossField { get; set; }
    public bool EWReturnHome { get; set; }

    public List<Section> Sections { get; set; }

    /// <summary>
    /// Hash uses the ID, which Equals compares whenever either session lacks a GUID.
    /// </summary>
    public override int GetHashCode()
    {
        return ID;
    }

    public bool Equals(Session other)
    {
        // Null GUID on either side falls back to the IDs, so two sessions without GUIDs and with
        // ID 3 are equal; otherwise the GUID strings are compared case-sensitively.
        return GUID == null || other.GUID == null ? ID == other.ID : GUID.Equals(other.GUID);
    }

    /// <summary>
    /// Each section is copied with ShallowClone, so the copied sections keep their scalar values
    /// but start with no tables, player numbers or cached player lookups.
    /// </summary>
    public Session CloneWithSections()
    {
        var result = (Session)MemberwiseClone();
        result.Sections = Sections.Select(s => s.ShallowClone()).ToList();
        return result;
    }

    private string _guid;
}
