using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void PlayOpensTheMapAndHidesTheMenu()
	{
		Play.Start(0);
		Program.Click(MainMenu.instance.playButton);
		Assert.Equal(50, LevelSelection.instance.transform.position.z);
		Assert.Equal(600, MainMenu.instance.transform.position.z);
	}
}
