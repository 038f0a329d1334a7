public static class AppConstants
{
	// The in-app products that each screen asks the store's inventory about.
	public static string[] productList = { "cs_unlock_police_car", "cs_unlock_cold_weather", "cs_unlock_remove_ads" };
}
