using System.Configuration;
using System.Data;

using MySqlConnector;

namespace CMN {
	//-------------------------------------------------------------=======
	//
	public static class DBUtils {
		/// <summary>
		/// A new open connection to the database named by the "DB" connection string of the
		/// program's .config.
		/// </summary>
		public static IDbConnection OpenConnection {
			get {
				MySqlConnection conn=new MySqlConnection(ConfigurationManager.ConnectionStrings["DB"].ConnectionString);
				conn.Open();
				return conn;
			}
		}
	}
}
