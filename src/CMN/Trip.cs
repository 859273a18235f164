namespace CMN {
	//-------------------------------------------------------------=======
	// A client's trip.
	public class Trip:DBItem<Trip> {
	}
}
