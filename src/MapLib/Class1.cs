/*
 * Declares an empty class with only a parameterless constructor.
 */
using System.Windows.Forms;

using Newtonsoft.Json;

using Utils.DB;

using MapLib;
using CMN;

namespace MapLib {
	public class Class1 {
		
		public Class1() {
		}
	}
}
