namespace CMN {
	//-------------------------------------------------------------=======
	//
	public static class DBRecord {
		/// <summary>
		/// A row of any table.
		/// </summary>
		public class Item:DBItem<Item> {
		}
	}
}
