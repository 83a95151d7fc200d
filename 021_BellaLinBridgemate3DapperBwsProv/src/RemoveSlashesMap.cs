using System.Reflection;

using Dapper;

using BellaLin.Bridgemate3.DapperBwsProvider.Entities;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

/// <summary>
/// Lets Dapper fill ReceivedData from columns whose names contain slashes, which cannot appear in
/// property names. Only property mapping is supported; no constructor is ever chosen.
/// </summary>
internal class RemoveSlashesMap : SqlMapper.ITypeMap
{
    public ConstructorInfo? FindExplicitConstructor()
    {
        return null;
    }

    ConstructorInfo? SqlMapper.ITypeMap.FindConstructor(string[] names, System.Type?[] types)
    {
        return null;
    }

    SqlMapper.IMemberMap? SqlMapper.ITypeMap.GetConstructorParameter(ConstructorInfo constructor, string columnName)
    {
        return null;
    }


    /// <summary>
    /// A column such as "A/B" binds to a property named "A_B". Lookup is case-sensitive and targets
    /// ReceivedData whatever type this map is registered for; a null result leaves the column
    /// unmapped.
    /// </summary>
    SqlMapper.IMemberMap? SqlMapper.ITypeMap.GetMember(string columnName)
    {
        // The mapping for columnName doesn't take into account slashes. 
        // Here we check if there is an equivalent field without slashes for any property of the ReceivedData class, and if we find one the mapping works.

        var propertyInfo = typeof(ReceivedData).GetProperty(columnName.Replace("/","_"));

        if (propertyInfo != null)
        {

            return new PropertyMemberMap(columnName, propertyInfo);

        }

        return null;
    }

    /// <summary>
    /// Binds one column to one property; field and constructor parameter members are always null.
    /// </summary>
    private class PropertyMemberMap : SqlMapper.IMemberMap
    {
        private string columnName;
        private PropertyInfo property;

        public PropertyMemberMap(string columnName, PropertyInfo property)
        {
            this.columnName = columnName;
            this.property = property;
        }

        string SqlMapper.IMemberMap.ColumnName => columnName;

        FieldInfo? SqlMapper.IMemberMap.Field => null;

        System.Type SqlMapper.IMemberMap.MemberType => property.PropertyType;

        ParameterInfo? SqlMapper.IMemberMap.Parameter => null;

        PropertyInfo SqlMapper.IMemberMap.Property => property;
    }


}
