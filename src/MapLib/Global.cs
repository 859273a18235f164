using System.Configuration;

namespace MapLib {
	//-------------------------------------------------------------=======
	//
	public static class Global {
		/// <summary>
		/// The map image that MapForm opens, from the program's .config (appSettings "MapPath").
		/// </summary>
		public static string MapPath=ConfigurationManager.AppSettings["MapPath"];
	}
}
