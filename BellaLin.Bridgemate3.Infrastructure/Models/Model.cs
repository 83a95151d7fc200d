using System.Collections.Generic;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>The base of the models kept in step with a server: their update and deletion flags, and the key that tells them apart.</summary>
public abstract class Model
{
    public int Rank { get; set; }
    public string GroupingId { get; set; }
    public bool HasClientUpdate { get; set; }
    public bool HasServerUpdate { get; set; }
    public bool IsDeleted { get; set; }
    public abstract string Key { get; }
}

/// <summary>A model that holds models of another kind.</summary>
public abstract class ParentModel<T> : Model where T : Model { }

public class ModelList<T> : List<T> where T : Model
{
    public ModelList() { }
    public ModelList(IEnumerable<T> items) : base(items) { }
}
