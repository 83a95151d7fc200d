/*
 * Builds an SQL insert statement named after the concrete entity type, and defines Clients, whose
 * field and value lists are both empty.
 */
using System.Collections.Generic;
using System.Linq;



namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    public abstract partial class BwsEntity
    {
		/// <summary>
		/// For Clients this yields Insert into [Clients] () Values ().
		/// </summary>
		public string InsertionQuery =>  $"Insert into [{GetType().Name}] ({string.Join(",", GetFieldsForSql(false))}) Values ({CreateValuesString(false)})";
	}
}

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    public class Clients : BwsEntity
    {
		public override string CreateValuesString(bool includeId = false) {
			return string.Empty;
		}
		public override IEnumerable<string> GetFieldsForSql(bool includeId = false) {
			return Enumerable.Empty<string>();
		}

		public int ID {get;set;}

		public string Computer {get;set;}

		public int ShutDownBPCNow {get;set;}

    }
}
