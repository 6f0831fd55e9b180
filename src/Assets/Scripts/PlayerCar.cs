// the stats and the price of a player car, one entry a car in Resources/CarSettings
public class PlayerCar {

	/// <summary>
	/// Go stores the chosen car's Agility and Damage in player prefs.
	/// </summary>
	public int Agility;
	public int Damage;
	public int Health;
	public int Price;
}
