using System.IO;
using Xunit;

public class BootTests
{
	[Fact]
	public void OfflineBootLoadsEverySheetAndReachesTheTitle()
	{
		using (Play p = new Play("--offline"))
		{
			string log = p.Do("wait 4.1");
			Assert.True(GameData.GetInstance().isLoaded);
			Assert.Contains("SaveDBToFile Complete.", log);
			Assert.Equal("TitleScene", p.Scene);
		}
	}
}
