using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootLoadsDataStartsTheStoreAndFadesIntoHome ()
	{
		using (Play play = new Play ())
		{
			string log = play.Do ("wait 0.4");
			Assert.Contains ("store initialized", log);
			Assert.Equal ("Boot", Engine.ActiveSceneName);
			log = play.Do ("wait 1.5");
			Assert.Contains ("scene loaded Home", log);
			Assert.Equal ("Home", Engine.ActiveSceneName);
			Assert.False (play.host.Find ("FadeImage").GetComponent<UnityEngine.UI.Image> ().enabled);
			Assert.NotNull (play.host.Find ("Games"));
		}
	}
}
