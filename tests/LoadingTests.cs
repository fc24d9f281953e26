/*
 * Checks the Loading prefab. A factory registered in Headless.Scenes builds the named scene, and
 * frames are stepped to watch the progress text and the scene switch.
 */
using UnityEngine;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void ShowsTheProgressOfTheNamedSceneAndSwitchesToIt()
	{
		Game.Fresh();
		Headless.Scenes["NextScene"] = () => new GameObject("NextSceneObject");
		new GameObject("OldSceneObject");
		GameObject root = (GameObject)Object.Instantiate(Resources.Load("Loading/LoadingUIRoot"));
		Loading loading = root.GetComponent<Loading>();
		loading.SetSceneName("NextScene");

		Headless.Frame();
		int shown = int.Parse(loading.textLoading.text);
		Assert.InRange(shown, 0, 99);
		Assert.NotNull(GameObject.Find("OldSceneObject"));

		// Two seconds take the progress to 99 and replace the old scene's objects with the new
		// one's.
		Headless.Run(2f);
		Assert.Equal("99", loading.textLoading.text);
		Assert.Null(GameObject.Find("OldSceneObject"));
		Assert.NotNull(GameObject.Find("NextSceneObject"));
		Assert.Equal("NextScene", Application.loadedLevelName);
	}
}
