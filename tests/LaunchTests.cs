/*
 * Checks that after a short wait the loaded scene links each manager, found either on the AppModel
 * object or on a named scene object, into the matching Model field. It also checks that the
 * terrain colour table is 2000 by 3 with alpha 0.5 in its third column, and that reloading leaves
 * it unchanged.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : SceneTest {
	[Fact]
	public void TheSceneRegistersItsManagersAndTheColourTable(){
		Run("wait 0.02");
		GameObject appModel = EngineHost.FindObject("AppModel");
		Assert.Same(appModel.GetComponent<AppModel>(), Model);
		Assert.Same(Find<GameManagerClass>("GameManager"), Model.gameManager);
		Assert.Same(appModel.GetComponent<ShopModel>(), Model.shopModel);
		Assert.Same(appModel.GetComponent<SoundModelClass>(), Model.soundModel);
		Assert.Same(appModel.GetComponent<NewsManagerClass>(), Model.newsManager);
		Assert.Same(appModel.GetComponent<AchievementModel>(), Model.achievementModel);
		Assert.Same(appModel.GetComponent<CoinManagerClass>(), Model.coinManager);
		Assert.Same(Find<DropManagerClass>("Drops"), Model.dropManager);
		Assert.Same(Find<BonusManager>("Bonuses"), Model.bonusManager);
		Assert.Same(Find<AnimatedTextManager>("GoldTexts"), Model.animTextGenerator);
		Assert.Same(Find<SpecialDropEffectClass>("SpecialDrop"), Model.specialDropEffectClass);

		// The table is read before the reload, and xUnit compares the two arrays element by
		// element, so the final assertion needs equal contents, not the same array.
		Color[,] colors = Model.terrainColors;
		Assert.Equal(2000, colors.GetLength(0));
		Assert.Equal(3, colors.GetLength(1));
		for (int i=0; i<2000; i++) Assert.Equal(0.5f, colors[i, 2].a);

		Scene.Load();
		Assert.Equal(colors, Model.terrainColors);
	}
}
