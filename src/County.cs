/*
 * Keeps two static caches of county data. The first maps an ssn to a county id and is built on the
 * first ADHCountyId call by one union query over three client tables. The second holds County
 * records keyed by id: LoadList fills it, and Get and Items read it. Empty returns a single shared
 * placeholder record with id 0 and an empty name.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CMN;

//-------------------------------------------------------------=======
//
public class County:DBItem<County> {
	//-------------------------------------------------------------=======
	//
	private static Dictionary<string,uint> adhCounties_=null;
	/// <summary>
	/// Returns 0 for an ssn that is not in the map. The map is built only while the field is null,
	/// so it is not reloaded after the first call.
	/// </summary>
	public static uint ADHCountyId(string ssn) {
		if(adhCounties_==null) {
			LoadADHCounties();
		}
		return adhCounties_.ContainsKey(ssn) ? adhCounties_[ssn] : 0;
	}
	private static void LoadADHCounties() {
		adhCounties_=new Dictionary<string,uint>();
		// {0} takes a schema name. The same query is formatted for three schemas and joined with
		// union, which also drops duplicate rows.
		string sql="select distinct ssn,county,r_county from {0}.clients where county > 0 or r_county > 0 ";
		
		sql=string.Format(sql,"telbelia")+
				" union "+
				string.Format(sql,"telbelia_ah")+
				" union "+
				string.Format(sql,"telbelia_cl");

		DBItem<DBRecord.Item>.List_t ll=new DBItem<DBRecord.Item>.List_t();
		if(DBItem<DBRecord.Item>.LoadList(SqlMacros.QueryCommand(sql,DBUtils.OpenConnection,null),ll)) {
			foreach(DBRecord.Item it in ll) {
				string ssn=it.getString("ssn");
				uint countyId=it.getUInt("r_county");
				// r_county wins when it is set. For example, r_county 0 with county 7 gives 7. A
				// later row for the same ssn overwrites an earlier one.
				if(countyId==0) countyId=it.getUInt("county"); // get home county if this county is unknown
				adhCounties_[ssn]=countyId;
			}
		}
	}
	

	//-------------------------------------------------------------=======
	//
	public static bool LoadList(IDbConnection conn,IDbTransaction tran) {
		// A new dictionary replaces the cache before loading, so earlier entries are gone even if
		// the load fails.
		items_=new Dict_t();
		return LoadDict(SqlMacros.QueryCommand("select * from county",conn,tran),items_);
	}
	private static Dict_t items_=new Dict_t();
	public static County Get(uint id) {
		return items_.ContainsKey(id) ? items_[id] : null;
	}

	/// <summary>
	/// Each call builds a new list, so callers can change it without touching the cache.
	/// </summary>
	public static List_t Items {
		get {
			List_t list=new List_t();
			list.AddRange(items_.Values);
			return list;
		}
	}
	public string Name { get { return getString("name"); } }
	public string Region { get { return getString("region").ToUpper(); } }
	/// <summary>
	/// The region is upper-cased, so the result reads like "Name, REGION".
	/// </summary>
	public string FullName { get { return string.Format("{0}, {1}",Name,Region); } }


	//-------------------------------------------------------------=======
	//
	private static County empty_=null;
	public static County Empty {
		get {
			if(empty_==null) {
				empty_=new County();
				empty_.set("id",0);
				empty_.set("name","");
			}
			return empty_;
		}
	}
}
