using System.Linq;
using UnityEngine;
using Xunit;

public class MiddlePageTests : Scene
{
	[Fact]
	public void Page8BlowsTheDandelionsInThreeStages()
	{
		GameObject benjamin = null;
		Page8Controller page = Page<Page8Controller>("Page8", p =>
		{
			p.gameObject.AddComponent<AudioSource>();
			var floor = new GameObject("floor").AddComponent<BoxCollider2D>();
			floor.transform.position = new Vector3(0, -4, 0);
			floor.size = new Vector2(20, 1);
			p.buttercupChains = Enumerable.Range(0, 5).Select(i =>
			{
				var chain = new GameObject("chain" + i, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource));
				chain.transform.position = new Vector3(-4 + 2 * i, 2, 0);
				chain.GetComponent<BoxCollider2D>().isTrigger = true;
				chain.GetComponent<Rigidbody2D>().gravityScale = 0;
				var sparkle = new GameObject("sparkle", typeof(ParticleSystem));
				sparkle.transform.SetParent(chain.transform, false);
				var fall = chain.AddComponent<Page8ChainFall>();
				fall.floor = floor;
				fall.sparkles = new[] { sparkle.GetComponent<ParticleSystem>() };
				Fill(fall);
				return chain.GetComponent<Rigidbody2D>();
			}).ToArray();
			benjamin = new GameObject("Benjamin", typeof(Animator), typeof(BoxCollider2D), typeof(Page8benjaminController));
			benjamin.transform.position = new Vector3(3, -2, 0);
			benjamin.AddComponent<Page8CharacterController>().levelController = p;
			p.benjaminAnim = benjamin.GetComponent<Animator>();
			p.buttercupAnim = new GameObject("Buttercup", typeof(Animator), typeof(AudioSource)).GetComponent<Animator>();
			p.playerPromptBlow = new GameObject("blowPrompt", typeof(PositionRelativeToScreen));
		});
		Player.Run(1.2f);
		Assert.Contains("Screen: Page7", Player.log);
		Assert.False(benjamin.GetComponent<BoxCollider2D>().enabled);

		benjamin.SendMessage("enableBlow");
		Hear(200, 0.05f);
		Player.Run(1);
		Assert.False(page.benjaminAnim.GetBool("blow"));
		Hear(200, 0.9f);
		Player.Run(0.2f);
		Assert.True(page.benjaminAnim.GetBool("blow"));
		Assert.Contains("Event: Interaction / Blow / Player blew microphone on Page 7 / 1", Player.log);
		Assert.True(page.dandelionEmitter1.isPlaying);
		Player.microphone = new float[0];
		Player.Run(3);
		Assert.Equal(2, page.buttercupChains.Count(c => c.transform.position.y < 1));

		page.benjaminAnim.SetBool("blow", false);
		benjamin.SendMessage("enableBlow");
		benjamin.SendMessage("enableBenjaminTouch");
		Player.TapWorld(benjamin.transform.position);
		Assert.True(page.benjaminAnim.GetBool("blow"));
		Assert.True(page.dandelionEmitter2.isPlaying);
		Player.Run(3);
		Assert.Equal(4, page.buttercupChains.Count(c => c.transform.position.y < 1));

		benjamin.SendMessage("enableBlow");
		Hear(200, 0.9f);
		Player.Run(0.2f);
		Assert.True(page.dandelionEmitter3.isPlaying);
		Player.Run(3);
		Assert.Equal(5, page.buttercupChains.Count(c => c.transform.position.y < 1));
		Player.Run(10);
		Assert.Equal(1, page.buttercupChains.Count(c => !c.GetComponent<SpriteRenderer>().enabled));
		Assert.Equal(0f, Upright(page.prevPageSign), 2);
		Assert.Equal(0f, Upright(page.nextPageSign), 2);
	}
}
