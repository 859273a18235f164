using System;
using System.Collections.Generic;
using System.Data;

namespace CMN {
	//-------------------------------------------------------------=======
	// One row of a table, its columns by name.
	public class DBItem<T> where T:DBItem<T>,new() {
		//-------------------------------------------------------------=======
		//
		public class List_t:List<T> {
		}
		public class Dict_t:Dictionary<uint,T> {
		}
		//-------------------------------------------------------------=======
		//
		private Dictionary<string,object> values_=new Dictionary<string,object>();

		public uint Id { get { return getUInt("id"); } }

		public void set(string name,object value) {
			values_[name]=value;
		}
		/// <summary>
		/// "" for NULL or a column the row does not have.
		/// </summary>
		public string getString(string name) {
			object v;
			if(!values_.TryGetValue(name,out v) || v==null || v is DBNull) return "";
			return Convert.ToString(v);
		}
		/// <summary>
		/// 0 for NULL or a column the row does not have.
		/// </summary>
		public uint getUInt(string name) {
			object v;
			if(!values_.TryGetValue(name,out v) || v==null || v is DBNull) return 0;
			return Convert.ToUInt32(v);
		}

		//-------------------------------------------------------------=======
		// Runs the command and makes one T a row; false when the query fails.
		private static bool Load(IDbCommand cmd,Action<T> add) {
			try {
				using(IDataReader r=cmd.ExecuteReader()) {
					while(r.Read()) {
						T it=new T();
						for(int i=0;i<r.FieldCount;i++) {
							it.set(r.GetName(i),r.GetValue(i));
						}
						add(it);
					}
				}
				return true;
			}
			catch(Exception) {
				return false;
			}
		}
		public static bool LoadList(IDbCommand cmd,List_t list) {
			return Load(cmd,list.Add);
		}
		public static bool LoadDict(IDbCommand cmd,Dict_t dict) {
			return Load(cmd,it => dict[it.Id]=it);
		}
	}
}
