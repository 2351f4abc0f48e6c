// Jobs 18 and 23 and rocketman: unit animation from movement, bounce effects, DOTween moves,
// through example/scripts/animation.txt and a scene of its own.
using Xunit;

namespace Tests
{
	public class AnimationTests
	{
		/// <summary>
		/// The example's whole output, run once and shared by every test in the class. Each test
		/// looks in it for echoed commands, the lines starting with "&gt; ", followed by the lines
		/// they printed.
		/// </summary>
		static readonly string Anim = Scene.RunExample("animation.txt");

		/// <summary>
		/// Each row gives a unit's name and then its walk, attack and death clips, read below as
		/// u[1], u[2] and u[3].
		/// </summary>
		static readonly string[][] Units =
		{
			new[] { "Gunner", "gunner_walk", "gunner_fire", "gunner_death" }, new[] { "Rocket", "rocket_walk", "rocket_fire", "rocket_death" },
			new[] { "Zombie", "TZ_walk", "TZ_attack", "TZ_death" }, new[] { "Sniper", "sniper_walk", "sniper_fire", "sniper_death" },
			new[] { "Enraged", "Run_01", "Attack_01", "Death_01" }, new[] { "Crawler", "Crawl", "Bite", "Death" },
			new[] { "Assault", "assault_walk", "assault_fire", "assault_death" }, new[] { "Mutant", "walk", "attack_02", "dead" },
		};

		[Fact]
		public void EachControllerWalksQueuesIdleAttacksAndDies()
		{
			// Only output from the first "> frames 2 0.125" on is searched for walking. If that
			// command is absent, IndexOf gives -1 and Substring throws, so the test fails at once
			// instead of searching the wrong text.
			string moving = Anim.Substring(Anim.IndexOf("> frames 2 0.125"));
			foreach (string[] u in Units)
			{
				Assert.Contains("[MeshAnimator] " + u[0] + " plays " + u[1], moving);
				// a steady walk keeps its clip: no idle is queued while the unit moves
				Assert.Contains(u[0] + " MeshAnimator.currentAnimation.name = \"" + u[1] + "\"", moving.Substring(0, moving.IndexOf("> set Gunner moveto.speed 0")));
				// The clip lines must come straight after their sends with nothing in between. For
				// Zombie this reads "> send Zombie actorattack", then "[MeshAnimator] Zombie plays
				// TZ_attack", then the actordied send and "plays TZ_death".
				Assert.Contains("> send " + u[0] + " actorattack\n[MeshAnimator] " + u[0] + " plays " + u[2] + "\n> send " + u[0] + " actordied\n[MeshAnimator] " + u[0] + " plays " + u[3], Anim);
				Assert.Contains(u[0] + " MeshAnimator.currentAnimation.name = \"" + u[3] + "\"", Anim);
			}
			// Gunner has nothing queued just before the frames 3 step, while Rocket still walks
			// with its idle clip waiting in the queue.
			Assert.Contains("Gunner MeshAnimator.queuedAnimations = []\n> frames 3 0.125\n> print", Anim);
			Assert.Contains("Rocket MeshAnimator.currentAnimation.name = \"rocket_walk\"\nRocket MeshAnimator.queuedAnimations = [\"rocket_idle\"]", Anim);
			Assert.Contains("Crawler crawleranim.currframe = 6", Anim);
			// dead: the frames after actordied play nothing, though the units move again
			Assert.Contains("> frames 4 0.125\n> print Gunner MeshAnimator.currentAnimation.name\n", Anim);
		}

		[Fact]
		public void OnlySomeControllersPlayClipZeroBelowTheThreshold()
		{
			// In a single frames 3 step exactly these three units play idle, in this order, and no
			// other line comes between them and the next print.
			Assert.Contains("> frames 3 0.125\n[MeshAnimator] Gunner plays gunner_idle\n[MeshAnimator] Sniper plays sniper_idle\n[MeshAnimator] Assault plays assault_idle\n> print", Anim);
			// A lone crawler, set to move at speed 2 for four frames of 0.125 s (one unit of
			// travel), must never play the clip it names Crawl, whatever else it plays.
			string o = Scene.Run(@"make C CharacterControllerBase moveto MeshAnimator crawleranim
				set C crawleranim.chara C
				set C crawleranim.meshAnimator C
				set C moveto.target 0,0,100
				set C moveto.speed 2
				set C MeshAnimator.animations[0].name Idle
				set C MeshAnimator.animations[1].name Crawl
				frames 4 0.125");
			Assert.DoesNotContain("plays Crawl", o);
		}

		[Fact]
		public void PunchesReturnAndRocketmanArrives()
		{
			// Badge is at scale 1.5 after four frames of 0.125 s and back to 1 after four more, so
			// the punch goes out and returns within one second of play.
			Assert.Contains("> send Badge puncheffect\n> frames 4 0.125\n> print Badge Transform.localScale\nBadge Transform.localScale = (1.50, 1.50, 1.50)\n> frames 4 0.125\n> print Badge Transform.localScale\nBadge Transform.localScale = (1.00, 1.00, 1.00)", Anim);
			Assert.Contains("Chest Transform.localScale = (1.50, 1.50, 1.50)\n> frames 4 0.125\n> print Chest Transform.localScale\nChest Transform.localScale = (1.00, 1.00, 1.00)", Anim);
			// Each punch is caught at some point of its return, and the frame count that follows
			// is the time it still needs to reach scale 1. From 1.09 the chest needs 23 frames,
			// from 0.69 only 8.
			Assert.Contains("Badge Transform.localScale = (1.35, 1.35, 1.35)\n> frames 6 0.125\n> print Badge Transform.localScale\nBadge Transform.localScale = (1.00, 1.00, 1.00)", Anim);
			Assert.Contains("Chest Transform.localScale = (1.09, 1.09, 1.09)\n> frames 23 0.125\n> print Chest Transform.localScale\nChest Transform.localScale = (1.00, 1.00, 1.00)", Anim);
			Assert.Contains("Chest Transform.localScale = (0.69, 0.69, 0.69)\n> frames 8 0.125\n> print Chest Transform.localScale\nChest Transform.localScale = (1.00, 1.00, 1.00)", Anim);
			// The second position is twice the first, (5,0,2) then (10,0,4), so Rocketman keeps to
			// one straight line from the origin.
			Assert.Contains("Rocketman Transform.position = (5.00, 0.00, 2.00)", Anim);
			Assert.Contains("Rocketman Transform.position = (10.00, 0.00, 4.00)", Anim);
		}
	}
}
