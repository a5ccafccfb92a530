/*
 * Starts a fresh game on an empty save folder and checks the main menu shows zero money and
 * distance.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartOpensTheMainMenuWithCoinsAndTravelledDistance()
	{
		using (TestHost host = new TestHost())
		{
			// Captures only what the show command prints, not the startup output.
			string shown = host.show();
			Assert.Contains("Money: 0C", shown);
			Assert.Contains("Traveled: 0 M", shown);
			Assert.Contains("Text: Shop", shown);
		}
	}
}
