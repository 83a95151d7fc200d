/*
 * Declares the field list and values string that InsertionQuery joins into an insert statement for
 * each subclass.
 */
using System.Collections.Generic;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    public abstract partial class BwsEntity
    {
        public abstract IEnumerable<string> GetFieldsForSql(bool includeId = false);
        public abstract string CreateValuesString(bool includeId = false);
    }
}
