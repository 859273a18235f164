using System.Data;

namespace CMN {
	//-------------------------------------------------------------=======
	//
	public static class SqlMacros {
		/// <summary>
		/// A command for the connection, in the transaction when one is given.
		/// </summary>
		public static IDbCommand QueryCommand(string sql,IDbConnection conn,IDbTransaction tran) {
			IDbCommand cmd=conn.CreateCommand();
			cmd.CommandText=sql;
			cmd.Transaction=tran;
			return cmd;
		}
	}
	//-------------------------------------------------------------=======
	//
	public static class DB {
		public static IDbCommand QueryCommand(string sql,IDbConnection conn,IDbTransaction tran) {
			return SqlMacros.QueryCommand(sql,conn,tran);
		}
	}
}
